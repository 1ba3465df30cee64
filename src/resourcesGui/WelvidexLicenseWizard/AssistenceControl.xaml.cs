/*
 * User control whose hyperlinks open outside the application: the RequestNavigate handler hands
 * the link's URI to the operating system shell instead of navigating inside WPF.
 */
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows.Navigation;

namespace resourcesGui.WelvidexLicenseWizard;

/// <summary>
/// Interaction logic for AssistenceControl.xaml
/// </summary>
public partial class AssistenceControl : UserControl
{
    public AssistenceControl()
    {
        InitializeComponent();
    }

    protected void OnHyperlinkRequestNavigate(object sender, RequestNavigateEventArgs e)
    {
        if (e?.Uri != null)
        {
            // UseShellExecute must be true so a URL opens in the default handler rather than being
            // started as an executable.
            Process.Start(new ProcessStartInfo(e.Uri.ToString()) { UseShellExecute = true });
        }
    }
}
