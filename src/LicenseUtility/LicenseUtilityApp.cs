/*
 * Entry point. The command line is tried first, and its error code becomes the exit code. With no
 * arguments, the navigator window opens instead and the process exits with 0. Both paths build
 * their license managers through GetLicenseManagerServices, which sets each manager's language
 * from the UI culture.
 */
using LicenseUtility.GUI;
using Welvidex.Protection.Managed;
using System.Collections.Generic;
using System.Linq;

namespace LicenseUtility
{
    public static class LicenseUtilityApp
    {
        [System.STAThread]
        public static int Main(string[] args)
        {
            CommandLineHandler.ErrorCodes errorCode;
            // ToList gives Handle a mutable copy, since it removes the action word from the list.
            if (CommandLineHandler.Handle(args.ToList(), GetLicenseManagerServices, out errorCode))
            {
                // Ok exits with 0 and Error with 1.
                return (int)errorCode;
            }

            return ShowNavigatorWindow();
        }

        /// <summary>
        /// Kept apart from Main so that the command line runs where WPF cannot load.
        /// </summary>
        private static int ShowNavigatorWindow()
        {
            // First() needs a CryptlexLicenseUtilityManagerCs in the list;
            // GetLicenseManagerServices always adds one.
            var licenseManagers = GetLicenseManagerServices();
            new NavigatorWindow(
                licenseManagers.Cast<object>().ToList(),
                TranslationHelp.GetInstance(licenseManagers.OfType<CryptlexLicenseUtilityManagerCs>().First()),
                new HomePageGenerator()
             ).ShowDialog();

            return 0;
        }

        private static List<LicenseUtilityManagerCs> GetLicenseManagerServices()
        {
            var cryptlexLicenseManager = new CryptlexLicenseUtilityManagerCs();
            var flexLicenseManager = new FlexLicenseUtilityManagerCs();

            int currentLanguageID = (int)LanguagesMapping.GetCurrentUILanguageId();
            cryptlexLicenseManager.SetLanguage(currentLanguageID);
            flexLicenseManager.SetLanguage(currentLanguageID);

            // List order decides which manager wins when more than one accepts an activation ID in
            // CheckKey.
            return new List<LicenseUtilityManagerCs>
            {
                cryptlexLicenseManager,
                flexLicenseManager
            };
        }
    }
}
