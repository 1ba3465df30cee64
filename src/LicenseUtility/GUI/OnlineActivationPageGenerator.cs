/*
 * Supplies online activation as a navigator home page by creating its control and returning the
 * data context the control attached.
 */
namespace LicenseUtility.GUI
{
    public class OnlineActivationPageGenerator : INavigatorHomePageGenerator
    {
        public NavigatorPageDataContext GenerateHomePage(NavigatorDataContext navigatorDataContext)
        {
            return new OnlineActivationPageControl(navigatorDataContext).DataContext as OnlineActivationPageDataContext;
        }
    }
}
