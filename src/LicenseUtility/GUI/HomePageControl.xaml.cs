/*
 * Code-behind for the home page. It attaches the home view model and records itself in a static
 * property for code that needs the live instance.
 */
using resourcesGui;
using System.Windows.Controls;

namespace LicenseUtility.GUI
{
    /// <summary>
    /// Interaction logic for HomePageControl.xaml
    /// </summary>
    public partial class HomePageControl : UserControl
    {
        /// <summary>
        /// Points to the most recently built home page; each new instance replaces it.
        /// </summary>
        public static HomePageControl Current { get; private set; }

        public HomePageControl(NavigatorDataContext navigatorDataContext)
        {
            InitializeComponent();
            this.DataContext = new HomePageDataContext(navigatorDataContext, this);

            // Set last, so Current is only assigned once the page and its view model are fully
            // built.
            Current = this;
        }
    }
}
