/*
 * Code-behind that loads the control's XAML, then binds it to a new LicenseManagerPageDataContext
 * built from the navigator context and this control.
 */
using System.Windows.Controls;

namespace LicenseUtility.GUI
{
    public partial class LicenseManagerPageControl : UserControl
    {
        public LicenseManagerPageControl(NavigatorDataContext navigatorDataContext)
        {
            InitializeComponent();
            DataContext = new LicenseManagerPageDataContext(navigatorDataContext, this);
        }
    }
}
