/*
 * Wizard page that prefills its login control's password from the wizard data, can rebuild itself
 * over that same data, and opens clicked links in the system's default handler.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;

namespace resourcesGui.WelvidexLicenseWizard
{
	using System.Windows.Controls;
	using System.Windows.Markup;

	public partial class LicenseAuthenticationWindow : LicenseWizardBaseWindow
	{
		public LicenseAuthenticationWindow(LicenseWizardData data) : base(data)
		{
			InitializeComponent();

			// A null data, login or password leaves the field empty.
			loginControl.Password = data?.Login?.Password ?? string.Empty;
		}

		public override LicenseWizardBaseWindow Clone()
		{
			// The new page gets the same data instance, so both pages share its state.
			return new LicenseAuthenticationWindow(data);
		}

		private void OnAdvantageLink(object sender, RequestNavigateEventArgs e)
		{
			if (e?.Uri != null)
			{
				 // Shell execution lets the system open the URL in the default handler rather than
				 // treating it as a program to run.
				 Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
			}
		}
	}
}
