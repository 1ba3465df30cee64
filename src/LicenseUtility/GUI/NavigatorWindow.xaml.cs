/*
 * Creates a window whose data context is a navigator bound to it, so constructing the window also
 * opens the home page from the given generator.
 */
using System.Collections.Generic;
using System.Windows;
using Welvidex.Protection.Managed;
using resourcesGui;

namespace LicenseUtility.GUI
{
    public partial class NavigatorWindow : Window
    {
        public NavigatorWindow(List<object> services, ITranslator translator, INavigatorHomePageGenerator homePageGenerator)
        {
            InitializeComponent();

            DataContext = new NavigatorDataContext(this, services, translator, homePageGenerator);
        }
    }
}
