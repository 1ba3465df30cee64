namespace DalvoVex
{
    /// <summary>
    /// Members take implicit values 0 to 4 in declaration order.
    /// </summary>
    public enum SessionAction
    {
        SignInSession,
        SignOutSession,
        CheckSession,
        SignInDevice,
        SignOutDevice
    }

    /// <summary>
    /// Likewise numbered 0 and 1, so order matters.
    /// </summary>
    public enum CryptlexAction
    {
        DeactivateLicense,
        IsLicenseActivated
    }
}
