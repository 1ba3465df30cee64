/*
 * Wizard page that shows a login control prefilled with the stored password and opens clicked
 * links through the shell.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;

namespace resourcesGui.WelvidexLicenseWizard;

public partial class LicenseAuthenticationWindow : LicenseWizardBaseWindow
{
	public LicenseAuthenticationWindow(LicenseWizardData data)
		: base(data)
	{
		InitializeComponent();
		// If the data, its login or the password is null, the field is left empty.
		loginControl.Password = data?.Login?.Password ?? string.Empty;
	}

	public override LicenseWizardBaseWindow Clone()
	{
		return new LicenseAuthenticationWindow(data);
	}

	private void OnAdvantageLink(object sender, RequestNavigateEventArgs e)
	{
		if (e?.Uri != null)
		{
			// AbsoluteUri gives the escaped form of the address; unlike ToString, it throws for a
			// relative URI.
			ProcessStartInfo startInfo = new ProcessStartInfo(e.Uri.AbsoluteUri)
			{
				UseShellExecute = true
			};
			Process.Start(startInfo);
		}
	}
}
