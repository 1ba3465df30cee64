/*
 * Code-behind for a user control whose only step here is loading its XAML layout.
 */
namespace resourcesGui.WelvidexLicenseWizard
{
    /// <summary>
    /// Logique d'interaction pour RemainingDaysControl.xaml
    /// </summary>
    public partial class RemainingDaysControl : System.Windows.Controls.UserControl
    {
        public RemainingDaysControl()
        {
            InitializeComponent();
        }
    }
}
