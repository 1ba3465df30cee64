/*
 * Names five actions: signing a session or a device in or out, and checking a session.
 */
namespace DalvoVex
{
    public enum SessionAction
    {
        SignInSession, SignOutSession, CheckSession, SignInDevice, SignOutDevice
    }
}
