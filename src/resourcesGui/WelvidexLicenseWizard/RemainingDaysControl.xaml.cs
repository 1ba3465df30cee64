/*
 * Code-behind for a user control that only loads its XAML layout. It adds no state or logic of its
 * own.
 */
using System.Windows.Controls;

namespace resourcesGui.WelvidexLicenseWizard
{
    /// <summary>
    /// Interaction logic for RemainingDaysControl.xaml
    /// </summary>
    public partial class RemainingDaysControl : UserControl
    {
        public RemainingDaysControl()
            : base()
        {
            InitializeComponent();
        }
    }
}
