/*
 * Lists the choices after a failed connection: retry, or generate an offline request.
 */
namespace resourcesGui.WelvidexLicenseWizard
{
    public enum BadConnectionOptions
    {
        RetryConnection,
        GenerateOfflineRequest
    }
}
