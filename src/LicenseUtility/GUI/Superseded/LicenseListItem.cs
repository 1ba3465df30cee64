/*
 * Turns one LicenseDataCs into display-ready strings for a license list row. These are the product
 * name with release version, serial, key, days left, expiration date or a translated "Lifetime",
 * and a translated license type. It also records which license system the license belongs to.
 * Everything is computed once in the constructor by assigning fields directly. The public setters
 * raise property-change notifications for later edits. IsFlex and IsCryptlex are derived from
 * licenseSystem and are what callers use to choose a license manager.
 */
using Welvidex.Protection.Managed;
using resourcesGui;

namespace LicenseUtility.GUI
{
    /// <summary>
    /// Represents the data of a license that will be displayed in the View
    /// </summary>
    public class LicenseListItem : DataContextBase
    {
        private ITranslator translator;
        private string productId;
        private string productName;
        private string serialNumber;
        private string activationKey;
        private string daysLeft;
        private string expirationDate;
        private string licenseType;
        /// <summary>
        /// Set only in the constructor; if licenseData reports neither Cryptlex nor Flex, the field
        /// keeps its default value.
        /// </summary>
        private LicenseSystem licenseSystem;

        public string ProductId { get => productId; set { productId = value; FirePropertyChanged(nameof(ProductId)); } }
        public string ProductName { get => productName; set { productName = value; FirePropertyChanged(nameof(ProductName)); } }
        public string SerialNumber { get => serialNumber; set { serialNumber = value; FirePropertyChanged(nameof(SerialNumber)); } }
        public string ActivationKey { get => activationKey; set { activationKey = value; FirePropertyChanged(nameof(ActivationKey)); } }
        public string DaysLeft { get => daysLeft; set { daysLeft = value; FirePropertyChanged(nameof(DaysLeft)); } }
        public string ExpirationDate { get => expirationDate; set { expirationDate = value; FirePropertyChanged(nameof(ExpirationDate)); } }
        public string LicenseType { get => licenseType; set { licenseType = value; FirePropertyChanged(nameof(LicenseType)); } }
        public bool IsFlex => licenseSystem == LicenseSystem.Flex;
        public bool IsCryptlex => licenseSystem == LicenseSystem.Cryptlex;

        public LicenseListItem(ITranslator translator, LicenseDataCs licenseData)
        {
            this.translator = translator;

            // Only Cryptlex licenses carry a product id; for others ProductId stays null. Online
            // deactivation of Cryptlex licenses uses this id.
            var cryptlexLicense = licenseData as CryptlexLicenseDataCs;
            if (cryptlexLicense != null)
            {
                productId = cryptlexLicense.productId;
            }

            productName = GetProductDisplayName(licenseData);
            serialNumber = licenseData.serialNumber;
            activationKey = licenseData.key;

            int days = licenseData.GetDaysLeft();
            // A Cryptlex license whose day count equals the lifetime value shows the translated
            // "Lifetime" in both the days-left and expiration columns.
            if (licenseData.IsCryptlex() && days == CryptlexLicenseUtilityManagerCs.GetLifetimeDaysLeft())
            {
                daysLeft = expirationDate = translator.Translate(TranslatableStringIds.StrGrsdkLifetime, "Lifetime");
            }
            else
            {
                daysLeft = days.ToString();
                expirationDate = licenseData.GetExpirationDate();
                // If the expiration text parses as a date, it is reformatted as day, abbreviated
                // month and four-digit year; otherwise the raw text is kept.
                if (System.DateTime.TryParse(expirationDate, out System.DateTime expirationDateTime))
                {
                    expirationDate = expirationDateTime.ToString("dd-MMM-yyyy");
                }
            }

            licenseType = GetLicenseTypeString(licenseData.licenseMode);

            if (licenseData.IsCryptlex())
            {
                licenseSystem = LicenseSystem.Cryptlex;
            }
            else if (licenseData.IsFlex())
            {
                licenseSystem = LicenseSystem.Flex;
            }
        }

        /// <summary>
        /// Cryptlex licenses use productVersionName and others use productName; the release version
        /// is appended after a single space in both cases.
        /// </summary>
        public static string GetProductDisplayName(LicenseDataCs licenseData)
        {
            string result;
            var cryptlexLicense = licenseData as CryptlexLicenseDataCs;
            if (cryptlexLicense != null)
            {
                result = cryptlexLicense.productVersionName + " " + licenseData.releaseVersion;
            }
            else
            {
                result = licenseData.productName + " " + licenseData.releaseVersion;
            }

            return result;
        }

        private string GetLicenseTypeString(LicenseModeCs licenseType)
        {
            string result;
            switch (licenseType)
            {
                case LicenseModeCs.Demo:
                    result = translator.Translate(TranslatableStringIds.StrGrsdkDemo, "Demo");
                    break;
                case LicenseModeCs.Evaluation:
                    result = translator.Translate(TranslatableStringIds.StrGrsdkEvaluation, "Evaluation");
                    break;
                case LicenseModeCs.Educational:
                    result = translator.Translate(TranslatableStringIds.StrGrsdkEducational, "Educational");
                    break;
                case LicenseModeCs.Commercial:
                    result = translator.Translate(TranslatableStringIds.StrGrsdkCommercial, "Commercial");
                    break;
                case LicenseModeCs.Reseller:
                    result = translator.Translate(TranslatableStringIds.StrGrsdkReseller, "Reseller");
                    break;
                case LicenseModeCs.Internal:
                    result = translator.Translate(TranslatableStringIds.StrGrsdkInternalUse, "Internal");
                    break;
                case LicenseModeCs.HomeUse:
                    result = translator.Translate(TranslatableStringIds.StrGrsdkHomeUse, "Home Use");
                    break;
                // Any license mode not listed yields an untranslated "-".
                default:
                    return "-";
            }

            return result;
        }
    }
}
