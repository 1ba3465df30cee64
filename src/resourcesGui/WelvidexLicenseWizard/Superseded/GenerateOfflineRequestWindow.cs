/*
 * License wizard step over the shared wizard data. Clone rebuilds it over that same data, and its
 * hyperlink handler opens the link's URI through the shell.
 */
using System;using System.Collections.Generic;using System.Diagnostics;using System.Text;using System.Windows;

namespace resourcesGui.WelvidexLicenseWizard;

/// <summary>
/// Interaction logic for GenerateOfflineRequestWindow.xaml
/// </summary>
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

	protected void OnHyperlinkRequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
	{
        if ( e?.Uri != null ) {
            // UseShellExecute must be true, so that a URL opens in its default handler instead of
            // being started as an executable.
            Process.Start( new ProcessStartInfo( e.Uri.ToString() ) { UseShellExecute = true } );
        }
	}
}
