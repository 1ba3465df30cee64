/*
 * Lets the navigator open the connect-to-server page: it builds the control and returns the view
 * model that the control created.
 */
namespace LicenseUtility.GUI
{
    public class ConnectToLicenseServerPageGenerator : INavigatorHomePageGenerator
    {
        public NavigatorPageDataContext GenerateHomePage(NavigatorDataContext navigatorDataContext)
        {
            // The as cast returns null if the control's DataContext is not this view model type.
            return (new ConnectToLicenseServerPageControl(navigatorDataContext)).DataContext as ConnectToLicenseServerPageDataContext;
        }
    }
}
