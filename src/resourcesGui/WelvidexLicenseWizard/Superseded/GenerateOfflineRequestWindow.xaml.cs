/*
 * Wizard step window for the offline request. It keeps the shared wizard data from its base class,
 * clones itself over that same data, and opens markup hyperlinks through the system shell.
 */
using System.Diagnostics;
using System.Windows.Navigation;
using System.Windows;
using System.Windows.Controls;


namespace resourcesGui.WelvidexLicenseWizard;
/// <summary>
/// Interaction logic for GenerateOfflineRequestWindow.xaml
/// </summary>
public partial class GenerateOfflineRequestWindow : LicenseWizardBaseWindow
{

    public GenerateOfflineRequestWindow(LicenseWizardData data) : base(data)
    {
        InitializeComponent();
    }

    /// <summary>
    /// Returns a new instance over the same data object; the base constructor re-registers the copy
    /// as the current window.
    /// </summary>
    public override LicenseWizardBaseWindow Clone()
    {
        return new GenerateOfflineRequestWindow(data);
    }

    protected void OnHyperlinkRequestNavigate(object sender, RequestNavigateEventArgs e)
    {
        if (e?.Uri != null)
        {
            Process.Start(new ProcessStartInfo(e.Uri.ToString()) { UseShellExecute = true });
        }
    }
}
