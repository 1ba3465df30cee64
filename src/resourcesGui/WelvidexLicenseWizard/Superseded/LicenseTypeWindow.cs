/*
 * License type step of the wizard. Clone builds a fresh window over the same wizard data, which
 * then records it as the current window.
 */
using System;using System.Collections.Generic;using System.Text;using System.Windows;
namespace resourcesGui.WelvidexLicenseWizard;
/// <summary>
/// Interaction logic for LicenseTypeWindow.xaml
/// </summary>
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
