namespace LicenseUtility.GUI
{
    /// <summary>
    /// Builds the named-user sign-in page as the root of a child navigator.
    /// </summary>
    public class AuthenticationPageGenerator : INavigatorHomePageGenerator
    {
        public NavigatorPageDataContext GenerateHomePage(NavigatorDataContext navigatorDataContext)
        {
            return (new AuthenticationPageControl(navigatorDataContext)).DataContext as AuthenticationPageDataContext;
        }
    }
}
