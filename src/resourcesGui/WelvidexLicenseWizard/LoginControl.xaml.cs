using System.Windows;
using System.Windows.Controls;

namespace resourcesGui.WelvidexLicenseWizard
{
    /// <summary>
    /// Interaction logic for LoginControl.xaml
    /// </summary>
    public partial class LoginControl : UserControl
    {
        public string? Password
        {
            get { return passwordBox.Password; }
            set { passwordBox.Password = value; }
        }

        public LoginControl()
        {
            InitializeComponent();

            // Hands the view model a reference back to this control so it can write the
            // PasswordBox and move focus. Any other DataContext type is ignored.
            DataContextChanged += (sender, e) => 
            {
                if(DataContext is LoginDataContext ldc)
                {
                    ldc.LoginControl = this;
                }
            };
        }

        /// <summary>
        /// Because we are no longer using the binding "Password" inside the PasswordBox, then we don't have a PropertyChanged event for the PasswordBox,
        /// instead we can use the passwordChanged event raised to set the password in the DataContext
        /// </summary>
        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if(DataContext is LoginDataContext ldc)
            {
                // A null from the box is treated as empty. The comparison then avoids writing an
                // unchanged value and echoing back into the box.
                string mbPassword = passwordBox.Password ?? string.Empty;
                if(!string.Equals(ldc.Password, mbPassword))
                {
                    ldc.Password = mbPassword;
                }
            }
        }
    }
}
