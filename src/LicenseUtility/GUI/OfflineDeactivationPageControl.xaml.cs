/*
 * Code-behind for the offline deactivation page: it attaches a data context built from the
 * navigator and the chosen license, and opens requested hyperlinks with the shell's default
 * handler.
 */
using System;
using System.Diagnostics;
using System.Windows.Navigation;
using UserControl = System.Windows.Controls.UserControl;

namespace LicenseUtility.GUI
{
    public partial class OfflineDeactivationPageControl : UserControl
    {
        public OfflineDeactivationPageControl(NavigatorDataContext navigatorDataContext, LicenseListItem license)
        {
            this.InitializeComponent();
            this.DataContext = new OfflineDeactivationPageDataContext(navigatorDataContext, this, license);
        }

        private void OnHyperlinkRequested(object sender, RequestNavigateEventArgs e)
        {
            // Executes the hyperlink
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            // Marking the event handled keeps WPF from also trying to navigate to the URI itself.
            e.Handled = true;
        }
    }
}
