/*
 * Wizard step window for choosing the license type; it only supplies its markup and recreates
 * itself over the shared wizard data.
 */
using System.Windows;
using System.Windows.Controls;

namespace resourcesGui.WelvidexLicenseWizard;
/// <summary>
/// Interaction logic for LicenseTypeWindow.xaml
/// </summary>
public partial class LicenseTypeWindow : LicenseWizardBaseWindow
{
    public LicenseTypeWindow(LicenseWizardData data) : base(data)
    {
        InitializeComponent();
    }

    /// <summary>
    /// The copy shares this window's data and takes over as its current window.
    /// </summary>
    public override LicenseWizardBaseWindow Clone()
    {
        return new LicenseTypeWindow(data);
    }
}
