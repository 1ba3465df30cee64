/*
 * Drives stack-based page navigation inside one window. Each opened page's data context is pushed
 * and becomes CurrentPage, and GoBack, which Escape also triggers, pops back and closes the window
 * when the stack empties. Title and Banner are computed from the current page, so the CurrentPage
 * setter raises change notifications for all three. Both window closing and GoBack consult the
 * page's CanClose. A shared list of service objects is kept, searched by type, and handed
 * unchanged to child navigators.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

using Welvidex.Protection.Managed;
using resourcesGui;

namespace LicenseUtility.GUI
{
    public class NavigatorDataContext : DataContextBase
    {
        private const string ProjectImagesFormatablePath = "pack://application:,,,/Images/{0}.png";

        private BitmapImage BannerFull { get; } = new BitmapImage(new System.Uri(string.Format(ProjectImagesFormatablePath, "BannerFull")));

        private BitmapImage BannerThin { get; } = new BitmapImage(new System.Uri(string.Format(ProjectImagesFormatablePath, "BannerThin")));

        private NavigatorWindow parentWindow;

        public NavigatorWindow ParentWindow
        {
            get { return parentWindow; }
        }

        private ITranslator translator;
        public ITranslator Translator
        {
            get { return translator; }
        }

        /// <summary>
        /// The constructor replaces this initial list with the caller's list, so the caller and
        /// every child navigator share one list, and AddService on any of them is seen by all.
        /// </summary>
        private List<object> services = new List<object>();

        public string Title
        {
            get
            {
                // The translated base title gets the page title appended when there is one, e.g.
                // "License Utility - Home".
                string title = Translator.Translate(TranslatableStringIds.LicenseUtility, "License Utility");

                {
                    string navigatorPageTitle = currentPage?.Title;
                    if(navigatorPageTitle != null)
                    {
                        title += $" - {navigatorPageTitle}";
                    }
                }

                return title;
            }
        }

        public BitmapImage Banner
        {
            get
            {
                // The full banner is used when there is no page or the page asks for it; otherwise
                // the thin one.
                return currentPage == null
                    ? BannerFull
                    : currentPage.IsFullBanner
                        ? BannerFull
                        : BannerThin;
            }
        }

        private NavigatorPageDataContext currentPage;
        public NavigatorPageDataContext CurrentPage
        {
            get
            {
                return currentPage;
            }
            set
            {
                currentPage = value;

                // Title and Banner are derived from currentPage, so their bindings must be
                // notified as well.
                FirePropertyChanged(nameof(CurrentPage));
                FirePropertyChanged(nameof(Title));
                FirePropertyChanged(nameof(Banner));
            }
        }

        /// <summary>
        /// After every OpenPage or GoBack that leaves pages behind, the top of this stack is the
        /// current page.
        /// </summary>
        readonly Stack<NavigatorPageDataContext> pages = new Stack<NavigatorPageDataContext>();

        public NavigatorDataContext(NavigatorWindow parentWindow, List<object> services, ITranslator translator, INavigatorHomePageGenerator homePageGenerator)
        {
            this.parentWindow = parentWindow;
            this.services = services;
            this.translator = translator;

            // Closing is cancelled only when the current page forbids it; with no page, closing is
            // allowed.
            parentWindow.Closing += (object sender, CancelEventArgs e) =>
            {
                if (currentPage?.CanClose == false)
                {
                    e.Cancel = true;
                }
            };

            // Escape is marked handled even when GoBack refuses to move.
            parentWindow.KeyDown += (object sender, KeyEventArgs e) =>
            {
                if (e.Key == Key.Escape)
                {
                    e.Handled = true;
                    GoBack();
                }
            };

            // The home page is opened after the handlers are attached, so the stack starts with
            // exactly one page.
            OpenPage(homePageGenerator.GenerateHomePage(this));
        }

        /// <summary>
        /// A control whose DataContext isn't a page data context is ignored without any error.
        /// </summary>
        public void OpenPage(UserControl userControl)
        {
            NavigatorPageDataContext pageDataContext = userControl.DataContext as NavigatorPageDataContext;
            if (pageDataContext == null)
                return;

            OpenPage(pageDataContext);
        }

        public void OpenPage(NavigatorPageDataContext pageDataContext)
        {
            pages.Push(pageDataContext);
            CurrentPage = pageDataContext;
        }

        /// <summary>
        /// Refuses when there is no page or the page forbids going back. On the last page, the page
        /// must also allow closing. Popping the last page closes the window, and its DialogResult
        /// comes from that page's ClosingDialogResult.
        /// </summary>
        public bool GoBack()
        {
            if (currentPage?.CanGoBack != true)
            {
                return false;
            }

            if (pages.Count == 1)
            {
                if (currentPage?.CanClose == false)
                {
                    return false;
                }
            }

            pages.Pop();

            if (pages.Count == 0)
            {
                // currentPage still refers to the page just popped here, because CurrentPage is
                // not updated on this branch.
                ParentWindow.DialogResult = currentPage?.ClosingDialogResult;
                ParentWindow.Close();
            }
            else
            {
                CurrentPage = pages.Peek();
            }

            return true;
        }

        /// <summary>
        /// Opens a modal child window owned by this one, sharing the same services list and
        /// translator. The return value is the child's ShowDialog result, which is set from its
        /// last page when it closes through GoBack.
        /// </summary>
        public bool? ShowChildNavigator(INavigatorHomePageGenerator homePageGenerator, out NavigatorWindow navigatorWindow)
        {
            navigatorWindow = new NavigatorWindow(GetServices(), Translator, homePageGenerator)
            {
                Owner = ParentWindow
            };

            return navigatorWindow.ShowDialog();
        }

        /// <summary>
        /// Returns the list of current services
        /// </summary>
        public List<object> GetServices()
        {
            return services;
        }

        /// <summary>
        /// Returns the first service of the specified type
        /// </summary>
        public T GetService<T>() where T : class
        {
            // Returns the first match in list order; a service counts when it derives from T or
            // implements it.
            foreach (var service in services)
            {
                T item = service as T;
                if (item != null)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Tries to add a new service of the specified type
        /// If there's already a service of the specified type, nothing will be added
        /// </summary>
        public bool AddService<T>(T newService) where T : class
        {
            // Refuses when any existing service is already assignable to T; e.g. adding a second
            // service under a shared interface type returns false.
            foreach (var service in services)
            {
                if (service is T)
                {
                    return false;
                }
            }

            services.Add(newService);
            return true;
        }

        /// <summary>
        /// Returns the list of services of the specified type
        /// </summary>
        public List<T> GetServices<T>() where T : class
        {
            // Returns every match in list order, or an empty list when there is none.
            var defaultList = new List<T>();
            foreach (var service in services)
            {
                T item = service as T;
                if (item != null)
                {
                    defaultList.Add(item);
                }
            }

            return defaultList;
        }
    }
}
