/*
 * Hosts the offline activation page view, binding it to an OfflineActivationPageDataContext built
 * from the navigator, key and serial, and opens links clicked in the page outside the application.
 */
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace LicenseUtility.GUI
{
    // Interaction logic for OfflineActivationPageControl.xaml
    // </summary>
    public partial class OfflineActivationPageControl : UserControl
	{
		public OfflineActivationPageControl(NavigatorDataContext navigatorDataContext, string key, string serial)
		{
			InitializeComponent();
			DataContext = new OfflineActivationPageDataContext(navigatorDataContext, key, serial, this);
		}

        private void OnHyperlinkRequested(object sender, RequestNavigateEventArgs e)
        {
            // UseShellExecute hands the URI to the operating system, which opens it in its default
            // handler.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            e.Handled = true;
        }
    }
}
