/*
 * Error window bound to a caller-supplied data context, which in turn keeps a reference back to
 * this window; hyperlinks open through the shell.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;

namespace resourcesGui.WelvidexLicenseWizard;

public partial class LicenseErrorWindow : LicenseBaseWindow
{
	private LicenseErrorDataContext data;

	public LicenseErrorWindow(LicenseErrorDataContext data)
	{
		this.data = data;
		// Setting the back-reference and DataContext before InitializeComponent means the bindings
		// created there already see this data.
		data.Window = this;
		base.DataContext = data;
		InitializeComponent();
	}

	protected void OnHyperlinkRequestNavigate(object sender, RequestNavigateEventArgs e)
	{
		if (e?.Uri != null)
		{
			ProcessStartInfo startInfo = new ProcessStartInfo(e.Uri.ToString())
			{
				UseShellExecute = true
			};
			Process.Start(startInfo);
		}
	}
}
