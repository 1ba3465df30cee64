/*
 * License activation step of the wizard. Clone rebuilds it over the same wizard data, and links
 * open in the shell's default handler; events without a URI are ignored.
 */
using System;using System.Diagnostics;namespace resourcesGui.WelvidexLicenseWizard;
/// <summary>
/// Interaction logic for LicenseActivationWindow.xaml
/// </summary>
public partial class LicenseActivationWindow : LicenseWizardBaseWindow
{
	public LicenseActivationWindow(LicenseWizardData data)
		: base(data)
	{
		InitializeComponent();
	}

	public override LicenseWizardBaseWindow Clone()
	{
		return new LicenseActivationWindow(data);
	}

	protected void OnHyperlinkRequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
	{
        if (e?.Uri != null)
        {
            Process.Start(new ProcessStartInfo(e.Uri.ToString()) { UseShellExecute = true });
        }
	}
}
