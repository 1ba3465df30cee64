/*
 * Creates the home page for the navigator by building the control and returning the view model it
 * set as DataContext, or null if that is another type.
 */
namespace LicenseUtility.GUI
{
    public class HomePageGenerator : INavigatorHomePageGenerator
    {
        public NavigatorPageDataContext GenerateHomePage(NavigatorDataContext navigatorDataContext)
        {
            return (new HomePageControl(navigatorDataContext)).DataContext as HomePageDataContext;
        }
    }
}
