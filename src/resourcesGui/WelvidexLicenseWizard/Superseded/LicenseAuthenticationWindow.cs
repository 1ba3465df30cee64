/*
 * Authentication step of the license wizard. It pre-fills the login control's password from the
 * wizard data, using an empty string when the data or login is missing, and opens links through
 * the shell.
 */
using System;using System.Diagnostics;using System.Text;using System.Windows;using System.Windows.Input;using System.Windows.Navigation;namespace resourcesGui.WelvidexLicenseWizard;
/// <summary>
/// Interaction logic for LicenseAuthenticationWindow.xaml
/// </summary>
public partial class LicenseAuthenticationWindow : LicenseWizardBaseWindow
{
	public LicenseAuthenticationWindow( LicenseWizardData data )
		: base( data )
	{
		InitializeComponent();
        // Must come after InitializeComponent, because loginControl exists only once the XAML is
        // loaded.
        loginControl.Password = data?.Login?.Password ?? string.Empty;
	}

	public override LicenseWizardBaseWindow Clone()
	{
		return new LicenseAuthenticationWindow( data );
	}

	private void OnAdvantageLink( object sender, RequestNavigateEventArgs e )
	{
		if ( e?.Uri != null ) {
			Process.Start( new ProcessStartInfo( e.Uri.AbsoluteUri ) { UseShellExecute = true } );
		}
	}
}
