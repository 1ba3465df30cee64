/*
 * Base for every page the navigator shows. It keeps the owning navigator and the page's control,
 * and exposes the virtual flags the navigator reads, such as banner size, closing, going back and
 * dialog result, plus translated button captions. Subclasses must supply Title and override only
 * what differs.
 */
using System.Windows;
using System.Windows.Controls;
using Welvidex.Protection.Managed;
using resourcesGui;

namespace LicenseUtility.GUI
{
    public abstract class NavigatorPageDataContext : DataContextBase
    {
        private NavigatorDataContext navigatorDataContext;
        private UserControl parentControl;

        public NavigatorDataContext NavigatorDataContext
        {
            get { return navigatorDataContext; }
        }
        public UserControl ParentControl
        {
            get { return parentControl; }
        }

        public abstract string Title { get; }
        public virtual bool IsFullBanner { get { return false; } }
        /// <summary>
        /// When false, the navigator cancels window closing and refuses to go back from the last
        /// page.
        /// </summary>
        public virtual bool CanClose { get { return true; } }
        /// <summary>
        /// Becomes the window's DialogResult when this page is popped as the last one.
        /// </summary>
        public virtual bool? ClosingDialogResult
        {
            get { return null; }
        }
        public virtual bool CanGoBack { get { return true; } }

        public virtual string StrBack
        {
            get
            {
                return NavigatorDataContext.Translator.Translate(TranslatableStringIds.Back, "Back");
            }
        }
        public virtual string StrCancel
        {
            get
            {
                return NavigatorDataContext.Translator.Translate(TranslatableStringIds.Cancel, "Cancel");
            }
        }
        public virtual string StrOk
        {
            get
            {
                return NavigatorDataContext.Translator.Translate(TranslatableStringIds.Ok, "Ok");
            }
        }

        public NavigatorPageDataContext(NavigatorDataContext navigatorDataContext, UserControl parentControl)
        {
            this.navigatorDataContext = navigatorDataContext;
            this.parentControl = parentControl;
        }

        /// <summary>
        /// Offers the last-used activation key and serial only when no license manager in the
        /// navigator's services has an active license with exactly that pair. On success it writes
        /// both ref values and returns true; otherwise it leaves them unchanged and returns false.
        /// </summary>
        protected bool InitLastKeyAndSerial(ref string activationKey, ref string serialNumber)
        {
            string keyProd = null, sSerial = null;
            if (Welvidex.Protection.Managed.LicenseUtilityManagerCs.GetLastActivationKeyAndSerial(ref keyProd, ref sSerial))
            {
                bool shouldUse = false;

                foreach (var licenseManager in NavigatorDataContext.GetServices<Welvidex.Protection.Managed.LicenseUtilityManagerCs>())
                {
                    foreach (LicenseDataCs license in licenseManager.GetAllActiveLicenses())
                    {
                        // Uses ordinal == comparison, so a pair that differs only in case counts
                        // as a different license.
                        if (license.serialNumber == sSerial && license.key == keyProd)
                        {
                            shouldUse = true;
                            break;
                        }
                    }

                    // The inner break exits only the license loop, so this check stops the manager
                    // loop too.
                    if (shouldUse)
                    {
                        break;
                    }
                }

                if (!shouldUse)
                {
                    activationKey = keyProd;
                    serialNumber = sSerial;
                    return true;
                }
            }

            return false;
        }

    }
}
