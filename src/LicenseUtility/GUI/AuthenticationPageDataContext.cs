/*
 * View model for the sign-in page. It takes the license manager service from the navigator once,
 * pre-fills the login fields from it, and exposes translated labels and two commands.
 * AuthenticateCommand checks the email and password locally, then calls the manager's Authenticate
 * and shows the result in a message box. On success it returns to the previous page, while
 * CancelCommand simply goes back.
 */
using Welvidex.Protection.Managed;
using resourcesGui.WelvidexLicenseWizard;
using resourcesGui;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;

namespace LicenseUtility.GUI
{
    public class AuthenticationPageDataContext : NavigatorPageDataContext
    {
        /// <summary>
        /// Holds the username and password the page edits, and the labels for the show and hide
        /// password toggle.
        /// </summary>
        private LoginDataContext login;
        private MVVMCommand authenticateCommand;

        /// <summary>
        /// Looked up once in the constructor and null when the navigator has no such service; every
        /// use below checks for null.
        /// </summary>
        private CryptlexLicenseUtilityManagerCs licenseManager;

        public override string Title => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Authentication, "Authentication");  
        public override bool IsFullBanner => true;

        public LoginDataContext Login => login;
        /// <summary>
        /// Queries the service again on each read rather than using the cached field, so it
        /// reflects the manager's current state.
        /// </summary>
        public bool IsAuthenticated => NavigatorDataContext.GetServices<CryptlexLicenseUtilityManagerCs>()?.FirstOrDefault()?.IsAuthenticated() == true;


        public string StrServer => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Email, "Email");
        public string StrPort => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Password, "Password");
        public string StrInvalidEmail => NavigatorDataContext.Translator.Translate(TranslatableStringIds.InvalidEmail, "Invalid email address");
        public string StrInvalidPassword => NavigatorDataContext.Translator.Translate(TranslatableStringIds.InvalidPassword, "Invalid password");
        public string StrInvalidEmailAndPassword => NavigatorDataContext.Translator.Translate(TranslatableStringIds.InvalidEmailAndPassword, "Invalid email address and password");
        public string StrAuthentication => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Authentication, "Authentication");
        public string StrSignedInSuccessfully => NavigatorDataContext.Translator.Translate(TranslatableStringIds.SignedInSuccessfully, "Signed in successfully!");


        public string StrSignIn => NavigatorDataContext.Translator.Translate(TranslatableStringIds.SignIn, "Sign In");
        public string StrEmail => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Email, "Email");
        public string StrPassword => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Password, "Password");
        public string StrShowPassword => NavigatorDataContext.Translator.Translate(TranslatableStringIds.ShowPassword, "Show password");
        public string StrHidePassword => NavigatorDataContext.Translator.Translate(TranslatableStringIds.HidePassword, "Hide password");


        public ICommand AuthenticateCommand => authenticateCommand;
        /// <summary>
        /// A new command object is built on each read; it keeps no state.
        /// </summary>
        public ICommand CancelCommand => new MVVMCommand((parameter) => NavigatorDataContext.GoBack());
        public string AdvantageLink => "https://account.example";
        public string StrForgotPassword => NavigatorDataContext.Translator.Translate(TranslatableStringIds.ForgotPassword, "Forgot your password?");

        public AuthenticationPageDataContext(NavigatorDataContext navigatorDataContext, UserControl parentControl)
            :base(navigatorDataContext, parentControl)
        {
            licenseManager = NavigatorDataContext.GetServices<CryptlexLicenseUtilityManagerCs>()?.FirstOrDefault();
            // Pre-fills with the user name and password the manager already has; without a manager
            // both fields start as empty strings.
            login = new LoginDataContext(licenseManager?.GetAuthenticatedUserName() ?? string.Empty, licenseManager?.GetPass() ?? string.Empty, StrEmail, StrPassword, StrShowPassword, StrHidePassword);
           
            // Local validation runs first, so Authenticate is only called when the email has a
            // single inner '@' and the password is non-empty.
            authenticateCommand = new MVVMCommand((parameter) =>
            {
                var validEmail = IsValidEmailAddress(login.Username);
                var validPassword = IsValidPassword(login.Password);

                if (validEmail && validPassword)
                {
                    var authMsg = string.Empty;
                    // With no manager the call is skipped and authMsg stays empty, so the else-if
                    // below shows nothing.
                    if (licenseManager != null
                        && licenseManager.Authenticate(login.Username, login.Password, ref authMsg))
                    {
                        var message = StrSignedInSuccessfully;
                        // Any message returned by the manager is appended on a new line under the
                        // success text.
                        if (!string.IsNullOrEmpty(authMsg))
                        {
                            message += System.Environment.NewLine + authMsg;
                        }

                        MessageBox.Show(message, StrAuthentication, MessageBoxButton.OK, MessageBoxImage.Information);
                        // Returns to the previous page only after the user closes the success
                        // dialog.
                        NavigatorDataContext.GoBack();
                    }
                    else if (!string.IsNullOrEmpty(authMsg))
                    {
                        // A failed attempt with an empty message shows no dialog at all.
                        MessageBox.Show(authMsg, StrAuthentication, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    // Both-invalid is tested first so the user gets one combined warning instead
                    // of only the first problem.
                    if (!validEmail && !validPassword)
                        MessageBox.Show(StrInvalidEmailAndPassword, StrAuthentication, MessageBoxButton.OK, MessageBoxImage.Warning);
                    else if (!validEmail)
                        MessageBox.Show(StrInvalidEmail, StrAuthentication, MessageBoxButton.OK, MessageBoxImage.Warning);
                    else
                        MessageBox.Show(StrInvalidPassword, StrAuthentication, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            });
        }

        #region [ > Methods < ]

        public static bool IsValidEmailAddress(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
            {
                return false;
            }

            var count = 0;
            var pos = 0;
            foreach (char c in email)
            {
                if (c == '@')
                {
                    // Returns as soon as an '@' is found at either end, without scanning the rest.
                    if (pos == 0 || pos == email.Length - 1)
                        return false;
                    count++;
                }
                pos++;
            }
            return count == 1;
        }

        public static bool IsValidPassword(string pass)
        {
            // Any non-empty string passes, including one made only of spaces.
            return !string.IsNullOrEmpty(pass);
        }
        #endregion
    }
}
