/*
 * Declares one member: show the window as a dialog and return a nullable bool.
 */
namespace resourcesGui
{
    public interface ICustomLicenseWindow
    {
        bool? TriggerShowDialog();
    }
}
