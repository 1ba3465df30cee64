/*
 * Wizard step window that gets its shared wizard data from the base class. Its Clone rebuilds the
 * same step over that data, and hyperlinks in its markup open in the default shell handler.
 */
using System.Diagnostics;
using System.Windows.Navigation;
using System.Windows;
using System.Windows.Controls;

namespace resourcesGui.WelvidexLicenseWizard;
/// <summary>
/// Interaction logic for CloseToExpirationWindow.xaml
/// </summary>
public partial class CloseToExpirationWindow : LicenseWizardBaseWindow
{
    public CloseToExpirationWindow(LicenseWizardData data) : base(data)
    {
        InitializeComponent();
    }

    /// <summary>
    /// The base constructor runs again for the copy, so the new window becomes the data's current
    /// window.
    /// </summary>
    public override LicenseWizardBaseWindow Clone()
    {
        return new CloseToExpirationWindow(data);
    }

    protected void OnHyperlinkRequestNavigate(object sender, RequestNavigateEventArgs e)
    {
        if (e?.Uri != null)
        {
            // Without UseShellExecute set to true, Process.Start would treat the URL as a program
            // path.
            Process.Start(new ProcessStartInfo(e.Uri.ToString()) { UseShellExecute = true });
        }
    }
}
