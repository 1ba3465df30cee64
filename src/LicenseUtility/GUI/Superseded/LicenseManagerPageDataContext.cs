/*
 * Backs the license manager page. It gathers active licenses from every registered
 * LicenseUtilityManagerCs service into LicenseList. It also offers offline and online deactivation
 * commands, each taking the row's LicenseListItem as its command parameter. Online deactivation
 * asks for confirmation, then picks the manager by license system: Flex by activation key,
 * Cryptlex by product id. After any successful deactivation the whole list is rebuilt, not edited
 * in place.
 */
using Welvidex.Protection.Managed;
using resourcesGui;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LicenseUtility.GUI
{
    /// <summary>
    /// Represents the License Manager Page DataContext
    /// </summary>
    public class LicenseManagerPageDataContext : NavigatorPageDataContext
    {
        private ObservableCollection<LicenseListItem> licenseList;
        private LicenseListItem selectedLicense;

        /// <summary>
        /// Replaced wholesale by UpdateLicenseList; the setter's notification is what makes
        /// bindings pick up the new collection.
        /// </summary>
        public ObservableCollection<LicenseListItem> LicenseList { get => licenseList; set { licenseList = value; FirePropertyChanged(nameof(LicenseList)); } }
        public LicenseListItem SelectedLicense { get => selectedLicense; set { selectedLicense = value; FirePropertyChanged(nameof(SelectedLicense)); } }

        #region Commands

        /// <summary>
        /// A new command object is returned on each read. A parameter that is not a LicenseListItem
        /// is ignored.
        /// </summary>
        public ICommand DeactivateLicenseOfflineCommand
        {
            get
            {
                return new MVVMCommand(
                    parameter =>
                    {
                        if (!(parameter is LicenseListItem license))
                        {
                            return;
                        }

                        // Opens the offline deactivation page in a child navigator for this
                        // license. Only a result equal to true refreshes the list; false or any
                        // other result leaves it unchanged.
                        var homePageDataContext = this.NavigatorDataContext.ShowChildNavigator(new OfflineDeactivationPageGenerator(license), out NavigatorWindow _);
                        if (homePageDataContext == true)
                        {
                            UpdateLicenseList();
                        }
                    });
            }
        }

        public ICommand DeactivateLicenseOnlineCommand
        {
            get
            {
                return new MVVMCommand(
                    parameter =>
                    {
                        if (!(parameter is LicenseListItem license))
                        {
                            return;
                        }

                        // Any answer other than OK cancels without contacting a license manager.
                        MessageBoxResult messageBoxResult = MessageBox.Show(StrLicenseDeactivationConfirmation, StrWarning, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                        if (messageBoxResult != MessageBoxResult.OK)
                        {
                            return;
                        }

                        string error = string.Empty;
                        bool deactivateSuccess = false;
                        // A license flagged as neither Flex nor Cryptlex leaves deactivateSuccess
                        // false and falls through to the failure message.
                        if (license.IsFlex)
                        {
                            var flexLicenseManager = this.NavigatorDataContext.GetService<FlexLicenseUtilityManagerCs>();
                            deactivateSuccess = flexLicenseManager.DeactivateOnline(license.ActivationKey, ref error);
                        }
                        else if (license.IsCryptlex)
                        {
                            var cryptlexLicenseManager = this.NavigatorDataContext.GetService<CryptlexLicenseUtilityManagerCs>();
                            deactivateSuccess = cryptlexLicenseManager.Deactivate(license.ProductId, ref error);
                        }

                        if (deactivateSuccess)
                        {
                            UpdateLicenseList();
                        }
                        else
                        {
                            // If the manager returned non-blank error text, it is appended to the
                            // failure heading; otherwise the generic failure text is shown.
                            MessageBox.Show(!string.IsNullOrWhiteSpace(error) ? StrDeactivationFailedFollowingError + Environment.NewLine + error : StrDeactivationFailed,
                                StrError, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    });
            }
        }

        /// <summary>
        /// Prefixes the base class's translated Back label with arrows.
        /// </summary>
        public override string StrBack => "<<< " + base.StrBack;

        /// <summary>
        /// Each label asks the translator for its id and passes the English text as the fallback.
        /// </summary>
        public string StrActivateOnline => NavigatorDataContext.Translator.Translate(TranslatableStringIds.StrGrsdkActivateOnLine, "Online Activation");
        public string StrActiveLicenses => NavigatorDataContext.Translator.Translate(TranslatableStringIds.StrGrsdkActiveLicenses, "Active Licenses");
        public string StrProductName => NavigatorDataContext.Translator.Translate(TranslatableStringIds.StrGrsdkProductName, "Product Name");
        public string StrSerialNumber => NavigatorDataContext.Translator.Translate(TranslatableStringIds.StrGrsdkSerialNumber, "Serial Number");
        public string StrActivationKey => NavigatorDataContext.Translator.Translate(TranslatableStringIds.StrGrsdkActivationKey, "Activation Code");
        public string StrType => NavigatorDataContext.Translator.Translate(TranslatableStringIds.StrGrsdkType, "Type");
        public string StrDaysLeft => NavigatorDataContext.Translator.Translate(TranslatableStringIds.StrGrsdkDaysLeft, "Days Left");
        public string StrExpirationDate => NavigatorDataContext.Translator.Translate(TranslatableStringIds.StrGrsdkExpirationDate, "Expiration Date");
        public string StrActivateOffline => NavigatorDataContext.Translator.Translate(TranslatableStringIds.StrGrsdkActivateOffLine, "Offline Activation");
        public string StrOfflineDeactivation => NavigatorDataContext.Translator.Translate(TranslatableStringIds.StrGrsdkOfflineDeactivation, "Offline Deactivation");
        public string StrReturn => NavigatorDataContext.Translator.Translate(TranslatableStringIds.StrGrsdkReturn, "Return");
        public string StrOnlineDeactivation => NavigatorDataContext.Translator.Translate(TranslatableStringIds.StrGrsdkOnlineDeactivation, "Online Deactivation");
        public string StrLicenseDeactivationConfirmation => NavigatorDataContext.Translator.Translate(TranslatableStringIds.StrGrsdkSureWantToDeactivateLicense, "Are you sure you want this license deactivated?");
        public string StrDeactivationFailed => NavigatorDataContext.Translator.Translate(TranslatableStringIds.StrGrsdkDeactivationFailed, "Deactivation failed!");
        public string StrDeactivationFailedFollowingError => NavigatorDataContext.Translator.Translate(TranslatableStringIds.StrGrsdkDeactivationFailedFollowingError, "Deactivation failed with the following error:");
        public string StrWarning => NavigatorDataContext.Translator.Translate(TranslatableStringIds.StrGrsdkWarning, "Warning");
        public string StrError => NavigatorDataContext.Translator.Translate(TranslatableStringIds.StrGrsdkError, "Error");

        #endregion

        public override string Title => NavigatorDataContext.Translator.Translate(TranslatableStringIds.StrGrsdkLicenseManager, "License Manager");
        public override bool IsFullBanner => true;
        /// <summary>
        /// Passes null as the can-execute delegate and simply navigates back.
        /// </summary>
        public ICommand BackCommand => new MVVMCommand(parameter => { NavigatorDataContext.GoBack(); }, null);


        public LicenseManagerPageDataContext(NavigatorDataContext navigatorDataContext, UserControl parentControl) : base(navigatorDataContext, parentControl)
        {
            // The list is filled immediately, so the page shows current licenses as soon as it is
            // created.
            UpdateLicenseList();
        }

        /// <summary>
        /// Rebuilds the list from scratch by asking each license manager service for its active
        /// licenses. Results are concatenated in the order the services are returned, and each
        /// license is wrapped in a LicenseListItem. SelectedLicense is not cleared by this.
        /// </summary>
        private void UpdateLicenseList()
        {
            var licenseListItems = new List<LicenseListItem>();

            foreach (var licenseUtilityManager in this.NavigatorDataContext.GetServices<LicenseUtilityManagerCs>())
            {
                licenseListItems.AddRange(licenseUtilityManager.GetAllActiveLicenses().Select(license =>
                {
                    return new LicenseListItem(NavigatorDataContext.Translator, license);
                }));
            }

            LicenseList = new ObservableCollection<LicenseListItem>(licenseListItems);
        }
    }
}
