/*
 * Error window outside the wizard. It binds to a LicenseErrorDataContext and registers itself as
 * that context's Window, so the OK command can close it; links open through the shell.
 */
using System;using System.Diagnostics;using System.Windows;

namespace resourcesGui.WelvidexLicenseWizard;

/// <summary>
/// Interaction logic for LicenseErrorWindow.xaml
/// </summary>
public partial class LicenseErrorWindow : LicenseBaseWindow
{
    private LicenseErrorDataContext data;
	public LicenseErrorWindow( LicenseErrorDataContext data )
	{
        this.data = data;
		data.Window = this;
		DataContext = data;
		InitializeComponent();
	}

	protected void OnHyperlinkRequestNavigate( object sender, System.Windows.Navigation.RequestNavigateEventArgs e )
	{
		if ( e?.Uri != null ) {
			Process.Start( new ProcessStartInfo( e.Uri.ToString() ) { UseShellExecute = true } );
		}
	}


}
