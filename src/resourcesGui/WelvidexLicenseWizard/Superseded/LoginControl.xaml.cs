/*
 * Code-behind for a login control that keeps a password box in step with a LoginDataContext view
 * model. The control links itself to any LoginDataContext it is given as its data context. It
 * copies each password change into that context, and the Password property reads and writes the
 * box directly.
 */
using System;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;

namespace resourcesGui.WelvidexLicenseWizard
{
    /// <summary>
    /// Logique d'interaction pour LoginControl.xaml
    /// </summary>
    public partial class LoginControl : UserControl
    {

        /// <summary>
        /// Stores nothing of its own: every get or set goes straight to passwordBox.
        /// </summary>
        public string Password
        {
            get => passwordBox.Password;
            set => passwordBox.Password = value;
        }
        public LoginControl()
        {
            InitializeComponent();

            // Runs on every data context change. A context of any other type is ignored, and an
            // earlier context keeps its link to this control.
            DataContextChanged += (sender, e) =>
            {
                if (DataContext is LoginDataContext loginDataContext)
                {
                    loginDataContext.LoginControl = this;
                }
            };
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is LoginDataContext loginDataContext)
            {
                // Pull PasswordBox.Password -> VM if different
                var pb = passwordBox?.Password ?? string.Empty;
                // The view model's Password is written only when it differs from the box text; a
                // null box counts as empty.
                if (!string.Equals(loginDataContext.Password, pb))
                    loginDataContext.Password = pb;
            }
        }
    }
}
