namespace resourcesGui.WelvidexLicenseWizard
{
    /// <summary>
    /// Interaction logic for ActivationResultWindow.xaml: the result of an activation or of a
    /// license server registration.
    /// </summary>
    public partial class ActivationResultWindow : LicenseWizardBaseWindow
    {
        public ActivationResultWindow(LicenseWizardData data)
            : base(data)
        {
            InitializeComponent();
        }

        public override LicenseWizardBaseWindow Clone()
        {
            return new ActivationResultWindow(data);
        }
    }
}
