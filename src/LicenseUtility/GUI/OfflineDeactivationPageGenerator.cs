/*
 * Lets a navigator open the offline deactivation page for one license: it keeps the
 * LicenseListItem and, on request, builds the page control and returns its data context.
 */
namespace LicenseUtility.GUI
{
    public class OfflineDeactivationPageGenerator : INavigatorHomePageGenerator
    {
        private LicenseListItem license;

        public OfflineDeactivationPageGenerator(LicenseListItem license)
        {
            this.license = license;
        }

        public NavigatorPageDataContext GenerateHomePage(NavigatorDataContext navigatorDataContext)
        {
            return new OfflineDeactivationPageControl(navigatorDataContext, license).DataContext as OfflineDeactivationPageDataContext;
        }
    }
}
