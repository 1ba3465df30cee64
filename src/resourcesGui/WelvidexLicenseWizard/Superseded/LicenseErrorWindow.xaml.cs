/*
 * Error dialog that links itself and its data context both ways, so the context's OK command can
 * close this window. Hyperlinks in its markup open in the system's default handler.
 */
using System.Windows;
using System.Diagnostics;
using System.Windows.Navigation;

namespace resourcesGui.WelvidexLicenseWizard;

/// <summary>
/// Interaction logic for LicenseErrorWindow.xaml
/// </summary>
public partial class LicenseErrorWindow : LicenseBaseWindow
{
    LicenseErrorDataContext data;
    public LicenseErrorWindow(LicenseErrorDataContext data)
    {
        this.data = data;
        // The context's Close relies on this back-reference; without it, the OK command would do
        // nothing.
        data.Window = this;
        // Bindings resolve against the context once the markup loads in InitializeComponent.
        DataContext = data;
        InitializeComponent();
    }

    protected void OnHyperlinkRequestNavigate(object sender, RequestNavigateEventArgs e)
    {
        if (e?.Uri != null)
        {
            Process.Start(new ProcessStartInfo(e.Uri.ToString()) { UseShellExecute = true });
        }
    }
}
