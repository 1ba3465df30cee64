/*
 * Wizard step window for activation. It passes the wizard data to the base class, can recreate
 * itself over that data, and sends hyperlink clicks to the default shell handler instead of in-app
 * navigation.
 */
using System.Diagnostics;
using System.Windows.Navigation;
using System.Windows;
using System.Windows.Controls;


namespace resourcesGui.WelvidexLicenseWizard;
/// <summary>
/// Interaction logic for LicenseActivationWindow.xaml
/// </summary>
public partial class LicenseActivationWindow : LicenseWizardBaseWindow
{
    public LicenseActivationWindow(LicenseWizardData data) : base(data)
    {
        InitializeComponent();
    }

    /// <summary>
    /// The copy shares the same data object; no state is copied from this window.
    /// </summary>
    public override LicenseWizardBaseWindow Clone()
    {
        return new LicenseActivationWindow(data);
    }

    protected void OnHyperlinkRequestNavigate(object sender, RequestNavigateEventArgs e)
    {
        if (e?.Uri != null)
        {
            Process.Start(new ProcessStartInfo(e.Uri.ToString()) { UseShellExecute = true });
        }
    }
}
