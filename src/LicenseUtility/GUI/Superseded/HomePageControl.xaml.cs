/*
 * View for the home page; it binds a new HomePageDataContext and records the most recently
 * constructed instance in a static field exposed through Current.
 */
using System.Windows.Controls;

namespace LicenseUtility.GUI
{
	/// <summary>
	// Interaction logic for HomePageControl.xaml
	// </summary>
	public partial class HomePageControl : UserControl
	{
        private static HomePageControl current;

        public static HomePageControl Current { get { return current; } }

        public HomePageControl(NavigatorDataContext navigatorDataContext)
		{
			this.InitializeComponent();

			this.DataContext = new HomePageDataContext(navigatorDataContext, this);
            // Assigned only after the data context is built, so Current does not yet point here
            // while HomePageDataContext is being constructed.
            current = this;
		}
	}
}
