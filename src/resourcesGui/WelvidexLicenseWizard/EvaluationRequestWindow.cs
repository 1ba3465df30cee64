/*
 * Evaluation request step of the license wizard. Clone builds a fresh window over the same wizard
 * data, which then records that window as its current one.
 */
using System;using System.Collections.Generic;using System.Text;using System.Windows;using System.Windows.Input;
namespace resourcesGui.WelvidexLicenseWizard;
/// <summary>
/// Interaction logic for EvaluationRequestWindow.xaml
/// </summary>
public partial class EvaluationRequestWindow : LicenseWizardBaseWindow
{
	public EvaluationRequestWindow(LicenseWizardData data)
		: base(data)
	{
		InitializeComponent();
	}

	public override LicenseWizardBaseWindow Clone()
	{
		return new EvaluationRequestWindow(data);
	}

	public override string GetTitle()
	{
        string suffix = data?.StrRegistrationForm;
        // A null or blank suffix adds nothing; otherwise a base title of "A 1 - W" and a suffix of
        // "F" give "A 1 - W - F".
        return base.GetTitle() + (!string.IsNullOrWhiteSpace(suffix) ? (" - " + suffix) : string.Empty);
	}
}
