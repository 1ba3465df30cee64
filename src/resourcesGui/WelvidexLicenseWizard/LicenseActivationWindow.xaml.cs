/*
 * Wizard page that loads its XAML layout, can recreate itself over the same wizard data, and hands
 * clicked hyperlinks to the operating system.
 */
using System.Diagnostics;
using System.Windows.Navigation;

namespace resourcesGui.WelvidexLicenseWizard;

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

	protected void OnHyperlinkRequestNavigate(object sender, RequestNavigateEventArgs e)
	{
		// Nothing happens for a null event or a missing URI.
		if (e?.Uri != null)
		{
			// The shell opens the URI with its registered handler.
			ProcessStartInfo startInfo = new ProcessStartInfo(e.Uri.ToString())
			{
				UseShellExecute = true
			};
			Process.Start(startInfo);
		}
	}
}
