/*
 * Code-behind for a license wizard window that only loads its XAML. Clone builds a new instance
 * holding the same LicenseWizardData object.
 */
namespace resourcesGui.WelvidexLicenseWizard
{
    /// <summary>
    /// Interaction logic for RegisterServerWindow.xaml
    /// </summary>
    public partial class RegisterServerWindow : LicenseWizardBaseWindow
    {
        public RegisterServerWindow(LicenseWizardData data)
            : base(data)
        {
            InitializeComponent();
        }

        public override LicenseWizardBaseWindow Clone()
        {
            return new RegisterServerWindow(data);
        }
    }
}
