/*
 * View for the license manager page; it binds a new LicenseManagerPageDataContext, which loads the
 * license list during construction.
 */
using System.Windows.Controls;

namespace LicenseUtility.GUI
{
    // Interaction logic for LicenseManagerPageControl.xaml
    // </summary>
    public partial class LicenseManagerPageControl : UserControl
	{
		public LicenseManagerPageControl(NavigatorDataContext navigatorDataContext)
		{
			InitializeComponent();

			this.DataContext = new LicenseManagerPageDataContext(navigatorDataContext, this);
		}
	}
}
