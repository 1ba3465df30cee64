/*
 * View model for the home page. It offers commands that open the online, offline, and
 * license-server pages as child navigators, and one that opens the license manager page.
 * NamedUserCommand either opens sign-in or signs the current user out. The user-related properties
 * are computed from the license manager service on each read. They do not raise change
 * notifications themselves, so the sign-in toggle refreshes them explicitly after it runs.
 */
using resourcesGui;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using System.Windows;
using Welvidex.Protection.Managed;

namespace LicenseUtility.GUI
{
    public class HomePageDataContext : NavigatorPageDataContext
    {
        public override string Title => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Home, "Home");
        public override bool IsFullBanner => true;
        /// <summary>
        /// The home page is the root, so there is no back navigation from it.
        /// </summary>
        public override bool CanGoBack => false;

        /// <summary>
        /// The out value from ShowChildNavigator is discarded; these commands only open the child
        /// page.
        /// </summary>
        public ICommand ActivateOnlineLicenseCommand => new MVVMCommand((parameter) => this.NavigatorDataContext.ShowChildNavigator(new OnlineActivationPageGenerator(), out _));
        public ICommand ConnectToLicenseServerCommand => new MVVMCommand((parameter) => this.NavigatorDataContext.ShowChildNavigator(new ConnectToLicenseServerPageGenerator(), out _));
        /// <summary>
        /// Acts as a toggle. With no authenticated user and no stored user it opens sign-in;
        /// otherwise it clears the existing authentication.
        /// </summary>
        public ICommand NamedUserCommand => new MVVMCommand((parameter) =>
        {
            if (!this.IsAuthenticated && !this.HasExistingUser)
            {
                this.NavigatorDataContext.ShowChildNavigator(new AuthenticationPageGenerator(), out _);
            }
            else
            {
                var message = string.Empty;
                // With no manager the comparison is false, so a missing service is reported as a
                // failed sign-out.
                var deauthenticated = CryptlexManager?.CleanupExistingAuthentication(ref message) == true;
                if (deauthenticated)
                {
                    MessageBox.Show(StrSignedOutSuccessfully, StrSignOut, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    // The manager's message, if any, is added on a new line after the failure
                    // text.
                    MessageBox.Show(StrSignOutFailed + (!string.IsNullOrEmpty(message) ? System.Environment.NewLine + message : string.Empty), StrSignOut, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            // These values are all read from the manager, so bindings are told to re-read them
            // after either branch.
            this.FirePropertiesChanged(
                    nameof(IsAuthenticated),
                    nameof(AuthenticatedUsername),
                    nameof(StrNamedUser),
                    nameof(HasExistingUser));
        });

        public ICommand ActivateOfflineLicenseCommand => new MVVMCommand((parameter) => this.NavigatorDataContext.ShowChildNavigator(new OfflineActivationPageGenerator(), out _));
        public ICommand LicenseManagerCommand => new MVVMCommand((parameter) => this.NavigatorDataContext.OpenPage(new LicenseManagerPageControl(this.NavigatorDataContext)));

        /// <summary>
        /// Looked up again on each access rather than cached, and null when the navigator has no
        /// such service.
        /// </summary>
        public CryptlexLicenseUtilityManagerCs CryptlexManager => this.NavigatorDataContext.GetServices<CryptlexLicenseUtilityManagerCs>()?.FirstOrDefault();
        public bool IsAuthenticated => CryptlexManager?.IsAuthenticated() == true;
        /// <summary>
        /// True only when the manager reports a stored user whose name is not blank; a null manager
        /// gives false.
        /// </summary>
        public bool HasExistingUser
        {
            get
            {
                var existingUserName = string.Empty;
                if (CryptlexManager?.GetExistingUser(ref existingUserName) != true)
                {
                    return false;
                }

                return !string.IsNullOrWhiteSpace(existingUserName);
            }
        }

        /// <summary>
        /// Prefers the signed-in user's name, falls back to the stored user's name, and returns an
        /// empty string when neither exists or there is no manager.
        /// </summary>
        public string AuthenticatedUsername
        {
            get
            {
                var manager = CryptlexManager;
                if (manager == null)
                {
                    return string.Empty;
                }

                if (manager.IsAuthenticated())
                {
                    return manager.GetAuthenticatedUserName() ?? string.Empty;
                }

                var existingUserName = string.Empty;
                if (manager.GetExistingUser(ref existingUserName))
                {
                    return existingUserName ?? string.Empty;
                }

                return string.Empty;
            }
        }

        public string StrActivateALicense => NavigatorDataContext.Translator.Translate(TranslatableStringIds.ActivateALicense, "ACTIVATE A LICENSE");
        public string StrHaveALicense => NavigatorDataContext.Translator.Translate(TranslatableStringIds.HaveALicense, "Have a license key to activate?");
        public string StrOnline => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Online, "Online");
        public string StrInternetRequired => NavigatorDataContext.Translator.Translate(TranslatableStringIds.InternetRequired, "(Internet access required)");
        public string StrConnectToLicenceServer => NavigatorDataContext.Translator.Translate(TranslatableStringIds.ConnectToServer, "CONNECT TO A LICENSE SERVER");
        public string StrWantToConnectToServer => NavigatorDataContext.Translator.Translate(TranslatableStringIds.WantToConnect, "Want to connect to a licence server?");
        public string StrLocalNetworkAccess => NavigatorDataContext.Translator.Translate(TranslatableStringIds.LocalNetworkAccess, "Local Network Access");
        public string StrHostNameRequired => NavigatorDataContext.Translator.Translate(TranslatableStringIds.ServerNameRequired, "(Server host name required)");
        public string StrDeactivateOnline => NavigatorDataContext.Translator.Translate(TranslatableStringIds.OfflineLicensing, "Offline Licensing");
        public string StrLicenseManager => NavigatorDataContext.Translator.Translate(TranslatableStringIds.LicenseManager, "License Manager");
        public string StrUseOfflineLicensing => NavigatorDataContext.Translator.Translate(TranslatableStringIds.UseOfflineLicense, "Use an offline license if connection to the internet is not available");
        public string StrSignOut => NavigatorDataContext.Translator.Translate(TranslatableStringIds.SignOut, "Sign Out");
        public string StrSignedOutSuccessfully => NavigatorDataContext.Translator.Translate(TranslatableStringIds.SignedOutSuccessfully, "Signed Out Successfully!");
        public string StrSignOutFailed => NavigatorDataContext.Translator.Translate(TranslatableStringIds.SignOutFailed, "Sign out failed!");
        /// <summary>
        /// Uses the same test as NamedUserCommand, so the label always matches the action the
        /// button will take.
        /// </summary>
        public string StrNamedUser
        {
            get
            {
                if (!this.IsAuthenticated && !this.HasExistingUser)
                {
                    return NavigatorDataContext.Translator.Translate(TranslatableStringIds.SignIn, "Sign In");
                }
                else
                {
                    return NavigatorDataContext.Translator.Translate(TranslatableStringIds.SignOut, "Sign out");
                }
            }
        }

        /// <summary>
        /// Holds no state of its own; everything is read through the navigator passed to the base
        /// class.
        /// </summary>
        public HomePageDataContext(NavigatorDataContext parentWindow, UserControl parent)
            : base(parentWindow, parent)
        {
        }
    }
}
