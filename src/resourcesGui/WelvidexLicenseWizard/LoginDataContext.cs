/*
 * Backs a login form with a username, a password and a show-password flag, plus label and tooltip
 * text passed in once through the constructor. It works with a LoginControl in both directions.
 * The control assigns itself to LoginControl when this object becomes its DataContext, and its
 * password handler writes Password here. The Password setter in turn copies the value into the
 * control's passwordBox. Changing ShowPassword moves keyboard focus between the masked box and the
 * plain text box, and it also changes the eye icon and the tooltip.
 */
using System;
using System.Windows.Media.Imaging;

namespace resourcesGui.WelvidexLicenseWizard
{
    public class LoginDataContext : resourcesGui.DataContextBase
    {
        private string username = string.Empty;
        private string password = string.Empty;
        private bool showPassword = false;
        private string strEmail = string.Empty;
        private string strPassword = string.Empty;
        private string strShowPassword = string.Empty;
        private string strHidePassword = string.Empty;

        /// <summary>
        /// These are static, so every instance shares them. Each image is created the first time it
        /// is read and is then reused.
        /// </summary>
        private static BitmapImage showPassImage = null;
        private static BitmapImage hidePassImage = null;

        /// <summary>
        /// This is a pack URI format with a {0} slot for the image name. For example,
        /// "showPassword" resolves to the showPassword.png file under WelvidexLicenseWizard/Images
        /// in the assembly named by LicenseWizardData.AssemblyName.
        /// </summary>
        private static string Images => @"pack://application:,,,/" + LicenseWizardData.AssemblyName + @";component/WelvidexLicenseWizard/Images/{0}.png";

        public string Username
        {
            get { return username; }
            set
            {
                username = value;
                FirePropertyChanged("Username");
            }
        }

        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                FirePropertyChanged("Password");

                // Setting passwordBox.Password raises its PasswordChanged event, which calls back
                // into this setter only when the values differ. Comparing first skips that round
                // trip when the change came from the box itself. The control is also skipped when
                // it is not attached yet.
                if(LoginControl?.passwordBox is not null && !string.Equals(password, LoginControl.passwordBox.Password))
                {
                    LoginControl.passwordBox.Password = password;
                }
            }
        }

        public bool ShowPassword
        {
            get { return showPassword; }
            set 
            { 
                showPassword = value;
                // EyePic and StrShowPasswordTooltip are computed from ShowPassword, so bindings on
                // them must be told as well.
                FirePropertiesChanged([ "ShowPassword", "EyePic", "StrShowPasswordTooltip" ] );

                // Focus moves only when both boxes exist. Showing the password focuses
                // passwordTextBox and puts the caret after the last character (index 0 if Text is
                // null). Hiding it focuses passwordBox.
                if (LoginControl?.passwordBox is not null && LoginControl?.passwordTextBox is not null)
                {
                    if(value is false)
                    {
                        LoginControl.passwordBox.Focus();
                    }
                    else
                    {
                        LoginControl.passwordTextBox.CaretIndex = LoginControl.passwordTextBox.Text?.Length ?? 0;
                        LoginControl.passwordTextBox.Focus();
                    }
                }                
            }
        }

        /// <summary>
        /// Returns the hide image while ShowPassword is true and the show image otherwise, the same
        /// choice the tooltip below makes.
        /// </summary>
        public BitmapImage EyePic => ShowPassword ? HidePasswordImage : ShowPasswordImage;

        public string StrShowPasswordTooltip => ShowPassword ? strHidePassword : strShowPassword;

        private static BitmapImage ShowPasswordImage
        {
            get
            {
                if (showPassImage is null)
                {
                    showPassImage = new BitmapImage(new Uri(string.Format(LoginDataContext.Images, "showPassword")));
                }

                return showPassImage;
            } 
        }

        private static BitmapImage HidePasswordImage
        {
            get
            {
                if (hidePassImage is null)
                {
                    hidePassImage = new BitmapImage(new Uri(string.Format(LoginDataContext.Images, "hidePassword")));
                }

                return hidePassImage;
            }
        }

        /// <summary>
        /// Unlike the other properties, StrEmail and StrPassword raise no notification, so a change
        /// made after the view has bound to them will not reach the view.
        /// </summary>
        public string StrEmail
        {
            get { return strEmail; }
            set { strEmail = value; }
        }

        public string StrPassword
        {
            get { return strPassword; }
            set { strPassword = value; }
        }

        public LoginControl? LoginControl { get; set; }

        /// <summary>
        /// Writes the fields directly, so no notifications fire. The Password setter's copy into
        /// the control does not run, and LoginControl is still null at this point.
        /// </summary>
        public LoginDataContext(string username, string password, string strEmail, string strPassword, string strShowPassword, string strHidePassword)
            : base()
        {
            this.username = username;
            this.password = password;
            this.strEmail = strEmail;
            this.strPassword = strPassword;
            this.strShowPassword = strShowPassword;
            this.strHidePassword = strHidePassword;
        }
    }
}
