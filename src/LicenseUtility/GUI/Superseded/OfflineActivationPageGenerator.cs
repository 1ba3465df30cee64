/*
 * Lets a navigator open the offline activation page. The parameterless constructor leaves the key
 * and serial null, so the page's data context falls back to InitLastKeyAndSerial; the other
 * constructor passes values through.
 */
namespace LicenseUtility.GUI
{
    public class OfflineActivationPageGenerator : INavigatorHomePageGenerator
    {
        private string activationKey = null;
        private string serialNumber = null;

        public OfflineActivationPageGenerator()
        {
        }

        public OfflineActivationPageGenerator(string activationKey, string serialNumber)
        {
            this.activationKey = activationKey;
            this.serialNumber = serialNumber;
        }

        public NavigatorPageDataContext GenerateHomePage(NavigatorDataContext navigatorDataContext)
        {
            return new OfflineActivationPageControl(navigatorDataContext, activationKey, serialNumber).DataContext as OfflineActivationPageDataContext;
        }
    }
}
