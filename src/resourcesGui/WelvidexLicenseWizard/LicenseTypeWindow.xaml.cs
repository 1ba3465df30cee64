/*
 * Wizard page with no logic beyond loading its layout and recreating itself over shared data.
 */
namespace resourcesGui.WelvidexLicenseWizard;

public partial class LicenseTypeWindow : LicenseWizardBaseWindow
{
	public LicenseTypeWindow(LicenseWizardData data)
		: base(data)
	{
		InitializeComponent();
	}

	public override LicenseWizardBaseWindow Clone()
	{
		return new LicenseTypeWindow(data);
	}
}
