/*
 * Contract for building a navigator's first page data context from the shared navigator context.
 */
namespace LicenseUtility.GUI
{
    public interface INavigatorHomePageGenerator
    {
        NavigatorPageDataContext GenerateHomePage(NavigatorDataContext navigatorDataContext);
    }
}
