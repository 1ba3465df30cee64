/*
 * Builds the home page control and hands its data context to the navigator as its first page.
 */
using System.Windows.Controls;

namespace LicenseUtility.GUI
{
    public class HomePageGenerator : INavigatorHomePageGenerator
    {
        public NavigatorPageDataContext GenerateHomePage(NavigatorDataContext navigatorDataContext)
        {
            return (new HomePageControl(navigatorDataContext).DataContext as HomePageDataContext);
        }
    }
}
