/*
 * Wizard page whose code-behind loads its XAML layout, can build a fresh copy of itself over the
 * same wizard data, and opens any clicked hyperlink outside the application.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;

namespace resourcesGui.WelvidexLicenseWizard;

public partial class GenerateOfflineRequestWindow : LicenseWizardBaseWindow
{
	public GenerateOfflineRequestWindow(LicenseWizardData data)
		: base(data)
	{
		InitializeComponent();
	}

	public override LicenseWizardBaseWindow Clone()
	{
		return new GenerateOfflineRequestWindow(data);
	}

	protected void OnHyperlinkRequestNavigate(object sender, RequestNavigateEventArgs e)
	{
		// A null event or a link without a URI is ignored.
		if (e?.Uri != null)
		{
			// UseShellExecute lets the operating system choose the handler for the URI, such as
			// the default browser, instead of running it as a program.
			ProcessStartInfo startInfo = new ProcessStartInfo(e.Uri.ToString())
			{
				UseShellExecute = true
			};
			Process.Start(startInfo);
		}
	}
}
