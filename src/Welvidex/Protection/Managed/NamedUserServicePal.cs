/*
 * A class with only a private constructor, so outside code cannot create it.
 */
namespace Welvidex.Protection.Managed;

internal class NamedUserServicePal
{
    private NamedUserServicePal()
    {
    }
}
