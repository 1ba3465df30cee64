/*
 * A license wizard window on LicenseWizardBaseWindow whose code-behind only loads its XAML,
 * keeping the shared wizard data.
 */
using System.Net.Http;
using System.Text.Json;
using System.Net.Sockets;
using System.Text.Json.Serialization;
using Microsoft.Win32;

namespace resourcesGui.WelvidexLicenseWizard
{
    /// <summary>
    /// Logique d'interaction pour RegisterServerWindow.xaml
    /// </summary>
    public partial class RegisterServerWindow : LicenseWizardBaseWindow
    {

        public RegisterServerWindow(LicenseWizardData data):base(data)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds a new window from the same data field.
        /// </summary>
        public override LicenseWizardBaseWindow Clone()
        {
            return new RegisterServerWindow(data);
        }
    }
}
