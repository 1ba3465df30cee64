/*
 * Lists the actions for a license close to expiry, with explicit integer values from zero to
 * three.
 */
namespace resourcesGui.WelvidexLicenseWizard
{
    public enum CloseToExpirationAction
    {
        Activate = 0x00,
        Network = 0x01,
        RequestLicense = 0x02,
        LaunchSoftware = 0x03,
    }
}
