using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using resourcesGui;

namespace LicenseUtility.GUI
{
    /// <summary>
    /// Data context for license manager page control
    /// </summary>
    public class LicenseManagerPageDataContext : NavigatorPageDataContext
    {
        private LicenseListType listType;
        private ObservableCollection<LicenseListItem> licenseList;
        private LicenseListItem selectedLicense;

        /// <summary>
        /// Gets the title of the page
        /// </summary>
        public override string Title => NavigatorDataContext.Translator.Translate(TranslatableStringIds.LicenseManager, "License Manager");

        /// <summary>
        /// Represents the full banner display
        /// </summary>
        public override bool IsFullBanner => true;

        /// <summary>
        /// Gets or sets the list type to be shown
        /// </summary>
        public LicenseListType ListType
        {
            get
            {
                return listType;
            }

            set
            {
                // Setting the same type again is ignored, so the list is not fetched anew.
                if (listType != value)
                {
                    listType = value;
                    // The list is rebuilt before the notices so the bound views switch to matching
                    // data.
                    UpdateLicenseList();
                    FirePropertiesChanged(nameof(ListType), nameof(StandardList), nameof(NamedUserList),
                                          nameof(StrGenericColumnHeader), nameof(StrLicensesTitle));
                }
            }
        }

        /// <summary>
        /// Determines whether standard license should be displayed
        /// </summary>
        public bool StandardList => ListType == LicenseListType.Standard;

        /// <summary>
        /// Determines whether named user license should be displayed
        /// </summary>
        public bool NamedUserList => ListType == LicenseListType.NamedUser;

        /// <summary>
        /// Gets or sets the list of Licenses to display
        /// </summary>
        public ObservableCollection<LicenseListItem> LicenseList
        {
            get => licenseList;

            set
            {
                licenseList = value;
                FirePropertyChanged(nameof(LicenseList));
            }
        }

        /// <summary>
        /// Gets or sets the selected license
        /// </summary>
        public LicenseListItem SelectedLicense
        {
            get => selectedLicense;
            set
            {
                selectedLicense = value;
                FirePropertyChanged(nameof(SelectedLicense));
            }
        }

        /// <summary>
        /// Gets the license utility manager that supports cryptlex licenses
        /// </summary>
        public Welvidex.Protection.Managed.CryptlexLicenseUtilityManagerCs CryptlexService
        {
            get
            {
                // Either no services or an empty set leaves this null, and callers use ?. to turn
                // that into an empty list or a failed call.
                var services = NavigatorDataContext.GetServices<Welvidex.Protection.Managed.CryptlexLicenseUtilityManagerCs>();
                if (services == null)
                    return null;
                return services.FirstOrDefault(); ;
            }
        }

        /// <summary>
        /// Gets the command to handle offline deactivation
        /// </summary>
        public ICommand DeactivateLicenseOfflineCommand => new MVVMCommand(parameter =>
        {
            if (!(parameter is LicenseListItem licenseItem))
                return;

            var deactivationDataContext = new OfflineDeactivationPageGenerator(licenseItem);
            // The list is only refreshed when the child navigator reports true; a cancelled or
            // failed offline deactivation leaves it unchanged.
            if (NavigatorDataContext.ShowChildNavigator(deactivationDataContext, out _) == true)
            {
                UpdateLicenseList();
            }
        });

        /// <summary>
        /// Gets the command to handle the online deactivation
        /// </summary>
        public ICommand DeactivateLicenseOnlineCommand => new MVVMCommand(parameter =>
        {
            if (!(parameter is LicenseListItem licenseItem))
                return;

            // Nothing is deactivated unless the user presses OK.
            var deactivateResult = MessageBox.Show(StrLicenseDeactivationConfirmation, StrWarning, MessageBoxButton.OKCancel, MessageBoxImage.Warning);
            if (deactivateResult != MessageBoxResult.OK)
                return;

            string message = string.Empty;
            bool success = false;
            // An item that is neither Flex nor Cryptlex leaves success false, so it shows the
            // generic deactivation failure with an empty message.
            if (licenseItem.IsFlex)
            {
                var flexUtilityService = NavigatorDataContext.GetService<Welvidex.Protection.Managed.FlexLicenseUtilityManagerCs>();
                // Flex deactivation keys on the activation key, while Cryptlex deactivation below
                // keys on the product id.
                success = flexUtilityService.DeactivateOnline(licenseItem.ActivationKey, ref message);
            }
            else if (licenseItem.IsCryptlex)
            {
                var cryptlexUtilityService = NavigatorDataContext.GetService<Welvidex.Protection.Managed.CryptlexLicenseUtilityManagerCs>();
                success = cryptlexUtilityService.Deactivate(licenseItem.ProductId, ref message);
            }

            if (success)
            {
                UpdateLicenseList();
            }
            else
            {
                ShowDeactivationFailureMessage(message);
            }
        });

        /// <summary>
        /// Gets the command to handle the return button
        /// </summary>
        public ICommand BackCommand => new MVVMCommand(parameter =>
        {
            NavigatorDataContext.GoBack();
        });

        /// <summary>
        /// Gets the "'Online Activation" string
        /// </summary>
        public string StrActivateOnline => NavigatorDataContext.Translator.Translate(TranslatableStringIds.OnlineActivation, "Online Activation");


        /// <summary>
        /// Gets the "Active Licenses" string
        /// </summary>
        public string StrLicensesTitle => !NamedUserList ? NavigatorDataContext.Translator.Translate(TranslatableStringIds.ActiveLicenses, "Active Licenses")
                                                         : NavigatorDataContext.Translator.Translate(TranslatableStringIds.AvailableLicenses, "Available Licenses");

        /// <summary>
        /// Gets the "Product Name" string
        /// </summary>
        public string StrProductName => NavigatorDataContext.Translator.Translate(TranslatableStringIds.ProductName, "Product Name");

        /// <summary>
        /// Gets the "Serial Number" string
        /// </summary>
        public string StrSerialNumber => NavigatorDataContext.Translator.Translate(TranslatableStringIds.SerialNumber, "Serial Number");

        /// <summary>
        /// Gets the "Activation Code" string
        /// </summary>
        public string StrActivationKey => NavigatorDataContext.Translator.Translate(TranslatableStringIds.ActivationKey, "Activation Code");

        /// <summary>
        /// Gets the "Type" string
        /// </summary>
        public string StrType => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Type, "Type");

        /// <summary>
        /// Gets the "Days Left" string
        /// </summary>
        public string StrDaysLeft => NavigatorDataContext.Translator.Translate(TranslatableStringIds.DaysLeft, "Days Left");

        /// <summary>
        /// Gets the "Expiration Date" string
        /// </summary>
        public string StrExpirationDate => NavigatorDataContext.Translator.Translate(TranslatableStringIds.ExpirationDate, "Expiration Date");

        /// <summary>
        /// Gets the "Offline Activation" string
        /// </summary>
        public string StrActivateOffline => NavigatorDataContext.Translator.Translate(TranslatableStringIds.OfflineActivation, "Offline Activation");

        /// <summary>
        /// Gets the "Offline Deactivation" string
        /// </summary>
        public string StrOfflineDeactivation => NavigatorDataContext.Translator.Translate(TranslatableStringIds.OfflineDeactivation, "Offline Deactivation");

        /// <summary>
        /// Gets the "Return" string
        /// </summary>
        public string StrReturn => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Return, "Return");

        /// <summary>
        /// Gets the "Online Deactivation" string
        /// </summary>
        public string StrOnlineDeactivation => NavigatorDataContext.Translator.Translate(TranslatableStringIds.OnlineDeactivation, "Online Deactivation");

        /// <summary>
        /// Gets the "'Are you sure you want this license deactivated?'" string
        /// </summary>
        public string StrLicenseDeactivationConfirmation => NavigatorDataContext.Translator.Translate(TranslatableStringIds.LicenseDeactivationConfirmation, "Are you sure you want this license deactivated?");

        /// <summary>
        /// Gets the "Activation failed!" string
        /// </summary>
        public string StrActivationFailed => NavigatorDataContext.Translator.Translate(TranslatableStringIds.ActivationFailed, "Activation failed!");

        /// <summary>
        /// Gets the "Deactivation failed!" string
        /// </summary>
        public string StrDeactivationFailed => NavigatorDataContext.Translator.Translate(TranslatableStringIds.DeactivationFailed, "Deactivation failed!");

        /// <summary>
        /// Gets the "Activation failed with the following error:" string
        /// </summary>
        public string StrActivationFailedFollowingError => NavigatorDataContext.Translator.Translate(TranslatableStringIds.ActivationFailedFollowingError, "Activation failed with the following error:");

        /// <summary>
        /// Gets the "Deactivation failed with the following error:" string
        /// </summary>
        public string StrDeactivationFailedFollowingError => NavigatorDataContext.Translator.Translate(TranslatableStringIds.DeactivationFailedFollowingError, "Deactivation failed with the following error:");

        /// <summary>
        /// Gets the "Warning" string
        /// </summary>
        public string StrWarning => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Warning, "Warning");

        /// <summary>
        /// Gets the "Error" string
        /// </summary>
        public string StrError => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Error, "Error");

        /// <summary>
        /// Gets the "Active" string
        /// </summary>
        public string StrActive => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Active, "Active");

        /// <summary>
        /// Gets the "Standard Licenses" string
        /// </summary>
        public string StrStandardLicenses => NavigatorDataContext.Translator.Translate(TranslatableStringIds.StandardLicenses, "Standard Licenses");

        /// <summary>
        /// Gets the "Named User Licenses" string
        /// </summary>
        public string StrNamedUserLicenses => NavigatorDataContext.Translator.Translate(TranslatableStringIds.NamedUserLicenses, "Named User Licenses");

        /// <summary>
        /// Gets the header column name that depends on the current list type
        /// </summary>
        public string StrGenericColumnHeader => StandardList ? StrReturn : StrActive;

        /// <summary>
        /// Prefixes the base back text with arrows for this page only.
        /// </summary>
        public override string StrBack
        {
            get
            {
                return "<<< " + base.StrBack;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="navigatorDataContext">Dialog navigator data context</param>
        /// <param name="parentControl">The parent control</param>
        public LicenseManagerPageDataContext(NavigatorDataContext navigatorDataContext, UserControl parentControl)
            : base(navigatorDataContext, parentControl)
        {
            // Fills the list for the default list type at construction so the page never opens
            // empty of data.
            UpdateLicenseList();
        }

        /// <summary>
        /// Updates the license list depending on the current list type
        /// </summary>
        private void UpdateLicenseList()
        {
            // Builds a fresh collection each time instead of editing the old one, so bound items
            // are replaced wholesale after any change.
            List<LicenseListItem> licenseList = new List<LicenseListItem>();

            if (listType == LicenseListType.NamedUser)
            {
                // Named User Licenses
                var namedUserLicenses = CryptlexService?.GetNamedUserLicenses();
                if (namedUserLicenses != null)
                {
                    // Each item gets this context as parent so toggling Active can call back into
                    // activate and deactivate.
                    licenseList.AddRange(namedUserLicenses.Select(license => new NamedUserLicenseListItem(NavigatorDataContext.Translator, license, this)));
                }
            }
            else
            {
                // Add standard licenses
                foreach (var licenseService in NavigatorDataContext.GetServices<Welvidex.Protection.Managed.LicenseUtilityManagerCs>())
                {
                    licenseList.AddRange(licenseService.GetAllActiveLicenses().Select(license => new LicenseListItem(NavigatorDataContext.Translator, license)));
                }
            }

            LicenseList = new ObservableCollection<LicenseListItem>(licenseList);
            // The LicenseList setter already raises this notice, so bindings see it twice.
            FirePropertyChanged(nameof(LicenseList));
        }

        /// <summary>
        /// Activates a named user license
        /// </summary>
        /// <param name="namedUserLicenseItem">The named user license item</param>
        /// <returns>Whether the activation was successful</returns>
        public bool ActivateNamedUserLicense(NamedUserLicenseListItem namedUserLicenseItem)
        {
            // An item with no product id, such as one built from non-Cryptlex data, fails without
            // calling the service or showing a message.
            if (!string.IsNullOrEmpty(namedUserLicenseItem?.ProductId))
            {
                string message = string.Empty;
                // A missing Cryptlex service counts as failure and shows the generic activation
                // failure message.
                bool success = CryptlexService?.ActivateNamedUserLicense(namedUserLicenseItem.ProductId, ref message) ?? false;
                if (success)
                {
                    // On success the whole list is rebuilt, replacing the item that asked for
                    // activation.
                    UpdateLicenseList();
                }
                else
                {
                    ShowActivationFailureMessage(message);
                }

                return success;
            }

            return false;
        }

        /// <summary>
        /// Deactivates a named user license
        /// </summary>
        /// <param name="namedUserLicenseItem">The named user license item</param>
        /// <returns>Whether the deactivation was successful</returns>
        public bool DeactivateNamedUserLicense(NamedUserLicenseListItem namedUserLicenseItem)
        {
            if (!string.IsNullOrEmpty(namedUserLicenseItem?.ProductId))
            {
                string message = string.Empty;
                // Same rules as activation: no service means failure, and success rebuilds the
                // list.
                bool success = CryptlexService?.DeactivateNamedUserLicense(namedUserLicenseItem.ProductId, ref message) ?? false;
                if (success)
                {
                    UpdateLicenseList();
                }
                else
                {
                    ShowDeactivationFailureMessage(message);
                }

                return success;
            }

            return false;
        }

        /// <summary>
        /// Shows an error message that the activation failed
        /// </summary>
        /// <param name="errorMessage">The error message to be displayed</param>
        private void ShowActivationFailureMessage(string errorMessage)
        {
            // A blank service message falls back to the short failure text; otherwise the message
            // follows the lead text on a new line.
            MessageBox.Show(!string.IsNullOrWhiteSpace(errorMessage) ? StrActivationFailedFollowingError + Environment.NewLine + errorMessage
                                                                     : StrActivationFailed,
                            StrError, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Shows an error message that the deactivation failed
        /// </summary>
        /// <param name="errorMessage">The error message to be displayed</param>
        private void ShowDeactivationFailureMessage(string errorMessage)
        {
            // Same rule as the activation message: a blank service message gives the short text
            // only.
            MessageBox.Show(!string.IsNullOrWhiteSpace(errorMessage) ? StrDeactivationFailedFollowingError + Environment.NewLine + errorMessage
                                                                     : StrDeactivationFailed,
                            StrError, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
