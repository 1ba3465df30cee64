/*
 * Base for the wizard step windows. Each constructed step becomes the shared data's current
 * window, triggers the data's image and command setup, and binds to it. Clone lets a step be
 * rebuilt over the same data.
 */
using System.Windows;

namespace resourcesGui.WelvidexLicenseWizard;
/// <summary>
/// Base window of the license wizard steps
/// </summary>
public abstract class LicenseWizardBaseWindow : LicenseBaseWindow
{
    protected LicenseWizardData data;

    /// <summary>
    /// Each step must return a new window of its own type built over the same data.
    /// </summary>
    public abstract LicenseWizardBaseWindow Clone();

    public LicenseWizardData Data => data;

    public LicenseWizardBaseWindow(LicenseWizardData data) 
    {
        this.data = data;
        // With null data nothing is registered or initialized, and the DataContext ends up null.
        if (data != null)
        {
            // The newest window wins: building a clone replaces the earlier window as current.
            data.CurrentWindow = this;
            data.InitCustomImage();
            data.InitCommands();
        }

        SizeToContent = SizeToContent.WidthAndHeight;
        AllowsTransparency = false;
        ResizeMode = ResizeMode.NoResize;
        DataContext = data;
    }

    public virtual string GetTitle()
    {
        // Returns empty when the data, the name or the version is missing. Name "App" and version
        // "2.1" give "App 2.1 - " plus the translated wizard label, with "License Wizard" passed
        // as the fallback text.
        if (data?.ApplicationName == null || data?.ApplicationVersion == null)
        {
            return string.Empty;
        }

        return $"{data.ApplicationName} {data.ApplicationVersion} - {LicenseGUIManager.Translate(data.LicenseWrapperManager, TranslatableStringIds.LicenseWizard, "License Wizard")}";
    }
}
