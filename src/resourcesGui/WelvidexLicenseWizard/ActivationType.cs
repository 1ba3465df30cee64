/*
 * Lists the two ways an activation can proceed: online or offline.
 */
namespace resourcesGui.WelvidexLicenseWizard
{
    public enum ActivationType
    {
        Online,
        Offline
    }
}
