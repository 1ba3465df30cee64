/*
 * Code-behind for the sign-in page. The constructor creates the page's data context, builds the
 * XAML controls, then copies the stored password into the login control. Hyperlink requests from
 * the page are opened with the system shell.
 */
using resourcesGui;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace LicenseUtility.GUI
{
    /// <summary>
    /// Interaction logic for AuthenticationPageControl.xaml
    /// </summary>
    public partial class AuthenticationPageControl : UserControl
    {
        public AuthenticationPageControl(NavigatorDataContext navigatorDataContext)
        {
            var dataContext = new AuthenticationPageDataContext(navigatorDataContext, this);
            this.DataContext = dataContext;

            InitializeComponent();
            // The password is copied here rather than bound, and it must come after
            // InitializeComponent, because loginControl does not exist until then.
            loginControl.Password = dataContext.Login?.Password;
        }

        private void OnAdvantageLink(object sender, RequestNavigateEventArgs e)
        {
            if (e?.Uri != null)
            {
                // UseShellExecute set to true lets the operating system open the address with its
                // default handler instead of treating it as a program to run.
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            }
        }
    }
}
