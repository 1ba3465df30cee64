/*
 * Home page of the navigator. It shows the full banner, cannot go back, and offers commands that
 * open online or offline activation in a modal child navigator or push the license manager page
 * onto the current navigator. The remaining members are translated captions.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;

using resourcesGui;
using Welvidex.Protection.Managed;

namespace LicenseUtility.GUI
{
    public class HomePageDataContext : NavigatorPageDataContext
    {
        public override string Title
        {
            get
            {
                return NavigatorDataContext.Translator.Translate(TranslatableStringIds.TR_ID_HOME, "Home");
            }
        }

        public override bool IsFullBanner
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Because this is false, GoBack and Escape do nothing here, so this page is never popped
        /// and the window closes only through its own Closing path.
        /// </summary>
        public override bool CanGoBack
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// A new command object is built on each read, and the child navigator's result and window
        /// are discarded.
        /// </summary>
        public ICommand ActivateOnlineLicenseCommand
        {
            get
            {
                return new resourcesGui.MVVMCommand(
                    (object parameter) =>
                    {
                        NavigatorWindow window;
                        NavigatorDataContext.ShowChildNavigator(new OnlineActivationPageGenerator(), out window);
                    });
            }
        }

        public ICommand ActivateOfflineLicenseCommand
        {
            get
            {
                return new resourcesGui.MVVMCommand(
                    (object parameter) =>
                    {
                        NavigatorWindow window;
                        NavigatorDataContext.ShowChildNavigator(new OfflineActivationPageGenerator(), out window);
                    });
            }
        }

        /// <summary>
        /// The new control's data context is pushed through OpenPage(UserControl); it is skipped if
        /// that context isn't a page data context.
        /// </summary>
        public ICommand LicenseManagerCommand
        {
            get
            {
                return new resourcesGui.MVVMCommand(
                    (object parameter) =>
                    {
                        NavigatorDataContext.OpenPage(new LicenseManagerPageControl(NavigatorDataContext));
                    });
            }
        }

        public string StrActivateALicense
        {
            get
            {
                return NavigatorDataContext.Translator.Translate(
                    TranslatableStringIds.TR_ID_ACTIVATE_A_LICENSE,
                    "ACTIVATE A LICENSE");
            }
        }

        public string StrHaveALicense
        {
            get
            {
                return NavigatorDataContext.Translator.Translate(
                    TranslatableStringIds.TR_ID_HAVE_A_LICENSE_ACTIVATE,
                    "Have a license key to activate?");
            }
        }

        public string StrOnline
        {
            get
            {
                return NavigatorDataContext.Translator.Translate(
                    TranslatableStringIds.TR_ID_INTERNET_ACCESS_AVAILABLE,
                    "Online");
            }
        }

        public string StrInternetRequired
        {
            get
            {
                return NavigatorDataContext.Translator.Translate(
                    TranslatableStringIds.TR_ID_INTERNET_ACCESS_REQUIRED,
                    "(Internet access required)");
            }
        }

        public string StrDeactivateOnline
        {
            get
            {
                return NavigatorDataContext.Translator.Translate(
                    TranslatableStringIds.TR_ID_OFFLINE_LICENSING, "Offline Licensing");
            }
        }

        public string StrLicenseManager
        {
            get
            {
                return NavigatorDataContext.Translator.Translate(
                    TranslatableStringIds.TR_ID_LICENSE_MANAGER,
                    "License Manager");
            }
        }

        public string StrUseOfflineLicensing
        {
            get
            {
                return NavigatorDataContext.Translator.Translate(
                    TranslatableStringIds.TR_ID_USE_OFFLINE_LICENSE_DESCRIPTION,
                    "Use an offline license if connection to the internet is not available");
            }
        }

        /// <summary>
        /// The first argument is the navigator data context, which the base class stores.
        /// </summary>
        public HomePageDataContext(NavigatorDataContext parentWindow, UserControl parent) : base(parentWindow, parent)
        {

        }
    }
}
