/*
 * Builds the connect-to-server page controls and then attaches its view model, which the page
 * generator reads back from DataContext.
 */
using resourcesGui;
using System.Windows.Controls;

namespace LicenseUtility.GUI
{
    /// <summary>
    /// Interaction logic for ConnectToLicenseServerPageControl.xaml
    /// </summary>
    public partial class ConnectToLicenseServerPageControl : UserControl
    {
        public ConnectToLicenseServerPageControl(NavigatorDataContext navigatorDataContext)
        {
            InitializeComponent();
            this.DataContext = new ConnectToLicenseServerPageDataContext(navigatorDataContext, this);
        }
    }
}
