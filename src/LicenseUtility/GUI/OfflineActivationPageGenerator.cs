namespace LicenseUtility.GUI
{
    /// <summary>
    /// Generator for offline activation page
    /// </summary>
    public class OfflineActivationPageGenerator : INavigatorHomePageGenerator
    {
        /// <summary>
        /// Both fields stay null when the parameterless constructor is used, and that null is
        /// passed on to the page.
        /// </summary>
        private string activationKey;
        private string serialNumber;

        /// <summary>
        /// Constructor
        /// </summary>
        public OfflineActivationPageGenerator()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="activationKey">The license activation key</param>
        /// <param name="serialNumber">The serial number</param>
        public OfflineActivationPageGenerator(string activationKey, string serialNumber)
        {
            this.activationKey = activationKey;
            this.serialNumber = serialNumber;
        }

        /// <summary>
        /// Generates the offline activation page
        /// </summary>
        /// <param name="navigatorDataContext">Dialog navigator data context</param>
        /// <returns>The generated home page data context</returns>
        public NavigatorPageDataContext GenerateHomePage(NavigatorDataContext navigatorDataContext)
        {
            // The page control builds its own data context; the cast yields null if that context
            // is not an OfflineActivationPageDataContext.
            return new OfflineActivationPageControl(navigatorDataContext, activationKey, serialNumber).DataContext as OfflineActivationPageDataContext;
        }
    }
}
