/*
 * Code-behind for the online activation page; its constructor attaches a fresh data context bound
 * to the given navigator, which a page generator can read back.
 */
using resourcesGui;

namespace LicenseUtility.GUI
{
    /// <summary>
    /// Interaction logic for OnlineActivationPageControl.xaml
    /// </summary>
    public partial class OnlineActivationPageControl : System.Windows.Controls.UserControl
    {
        public OnlineActivationPageControl(NavigatorDataContext navigatorDataContext)
        {
            this.InitializeComponent();
            this.DataContext = new OnlineActivationPageDataContext(navigatorDataContext, this);
        }
    }
}
