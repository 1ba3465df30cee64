/*
 * Code-behind for a license wizard window that only loads its XAML. Clone builds a new instance
 * holding the same LicenseWizardData object.
 */
namespace resourcesGui.WelvidexLicenseWizard
{
    /// <summary>
    /// Interaction logic for TrialActivatedWindow.xaml
    /// </summary>
    public partial class TrialActivatedWindow : LicenseWizardBaseWindow
    {
        public TrialActivatedWindow(LicenseWizardData data)
            : base(data)
        {
            InitializeComponent();
        }

        public override LicenseWizardBaseWindow Clone()
        {
            return new TrialActivatedWindow(data);
        }
    }
}
