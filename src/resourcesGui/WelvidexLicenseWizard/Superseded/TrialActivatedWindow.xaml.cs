/*
 * A license wizard window built on LicenseWizardBaseWindow that loads its XAML and holds the
 * shared wizard data.
 */
using System.Net.Sockets;
using System.Text.Json;
using System.Windows;

namespace resourcesGui.WelvidexLicenseWizard
{
    /// <summary>
    /// Logique d'interaction pour TrialActivatedWindow.xaml
    /// </summary>
    public partial class TrialActivatedWindow : LicenseWizardBaseWindow
    {
        public TrialActivatedWindow(LicenseWizardData data) :base(data)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns a new TrialActivatedWindow constructed from this window's data field.
        /// </summary>
        public override LicenseWizardBaseWindow Clone()
        {
            return new TrialActivatedWindow(data);
        }

    }
}
