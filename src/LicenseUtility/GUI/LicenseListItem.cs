/*
 * Wraps one license data object as a bindable WPF list row. The constructor copies and formats the
 * license fields once into private fields, and the property setters later replace those fields and
 * raise change notifications. IsExpired and ExpirationDateColor are not stored; each read
 * recomputes them from the expiration string. GetProductDisplayName is static and public, so it
 * can be used without building an item. NamedUserLicenseListItem adds an Active toggle whose
 * setter asks the parent LicenseManagerPageDataContext to activate or deactivate the license. The
 * flag changes only when that call reports success.
 */
using System;
using System.Windows.Media;
using resourcesGui;

namespace LicenseUtility.GUI
{
    /// <summary>
    /// Item for binding to license data
    /// </summary>
    public class LicenseListItem : DataContextBase
    {
        /// <summary>
        /// Must be assigned before GetLicenseTypeString runs in the constructor, because that
        /// method reads it to translate labels.
        /// </summary>
        private ITranslator translator;
        private string productId;
        private string productName;
        private string serialNumber;
        private string activationKey;
        /// <summary>
        /// Kept as a string so it can hold either a day count or the translated lifetime label.
        /// </summary>
        private string daysLeft;
        /// <summary>
        /// Holds one of three values: a date reformatted as dd-MMM-yyyy, the raw string from the
        /// license data when that text does not parse, or the translated lifetime label.
        /// </summary>
        private string expirationDate;
        private string licenseType;
        /// <summary>
        /// Set only in the constructor. If the data reports neither IsCryptlex nor IsFlex, it keeps
        /// the enum's default value.
        /// </summary>
        private LicenseSystem licenseSystem;
        
        /// <summary>
        /// The product id for standard license or license id for named user license
        /// </summary>
        public string ProductId
        {
            get
            {
                return productId;
            }

            set
            {
                productId = value;
                FirePropertyChanged(nameof(ProductId));
            }
        }
        
        /// <summary>
        /// The product name to display
        /// </summary>
        public string ProductName
        {
            get
            {
                return productName;
            }

            set
            {
                productName = value;
                FirePropertyChanged(nameof(ProductName));
            }
        }

        /// <summary>
        /// The license serial number
        /// </summary>
        public string SerialNumber
        {
            get
            {
                return serialNumber;
            }

            set
            {
                serialNumber = value;
                FirePropertyChanged(nameof(SerialNumber));
            }
        }

        /// <summary>
        /// The license key
        /// </summary>
        public string ActivationKey
        {
            get
            {
                return activationKey;
            }

            set
            {
                activationKey = value;
                FirePropertyChanged(nameof(ActivationKey));
            }
        }

        /// <summary>
        /// The number of days left until the license expires
        /// </summary>
        public string DaysLeft
        {
            get
            {
                return daysLeft;
            }

            set
            {
                daysLeft = value;
                FirePropertyChanged(nameof(DaysLeft));
            }
        }
        /// <summary>
        /// Returns true only when the stored text parses as a date earlier than the current local
        /// time. A lifetime label, unparseable text, null or whitespace all yield false. Parsing
        /// uses the current culture, so it must be able to read the dd-MMM-yyyy text the
        /// constructor produced.
        /// </summary>
        public bool IsExpired
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(expirationDate))
                {
                    if (DateTime.TryParse(expirationDate, out DateTime expiryDate))
                    {
                        if (expiryDate < DateTime.Now)
                            return true;
                    }
                }

                return false;
            }
        }
        /// <summary>
        /// The expiration date of the license
        /// </summary>
        public string ExpirationDate
        {
            get
            {
                return expirationDate;
            }

            set
            {
                expirationDate = value;
                // Both derived properties read expirationDate and have no setters of their own, so
                // bindings only refresh when this setter raises these names.
                FirePropertiesChanged(nameof(IsExpired), nameof(ExpirationDateColor));
                FirePropertyChanged(nameof(ExpirationDate));
            }
        }

        /// <summary>
        /// A lifetime license shows green because its label never parses as a date.
        /// </summary>
        public Brush ExpirationDateColor => IsExpired ? Brushes.Red : Brushes.Green;

        /// <summary>
        /// The type of the license
        /// </summary>
        public string LicenseType
        {
            get => licenseType;
            set
            {
                licenseType = value;
                FirePropertyChanged(nameof(LicenseType));
            }
        }

        /// <summary>
        /// The page's online deactivation command reads these flags to decide which license service
        /// to call.
        /// </summary>
        public bool IsFlex => licenseSystem == LicenseSystem.Flex;
        public bool IsCryptlex => licenseSystem == LicenseSystem.Cryptlex;


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="translator">The translator</param>
        /// <param name="licenseData">The license data</param>
        public LicenseListItem(ITranslator translator, Welvidex.Protection.Managed.LicenseDataCs licenseData)
        {
            this.translator = translator;

            // Only this data type supplies a product id. For any other type ProductId stays null,
            // and the parent's named-user activate and deactivate methods then return false
            // without doing anything.
            if (licenseData is Welvidex.Protection.Managed.CryptlexLicenseDataCs cryptlexLicense)
            {
                productId = cryptlexLicense.productId;
            }

            productName = GetProductDisplayName(licenseData);
            serialNumber = licenseData.serialNumber;
            activationKey = licenseData.key;
            int days = licenseData.GetDaysLeft();
            // GetLifetimeDaysLeft supplies the day count that marks a lifetime license. When the
            // count matches it, both DaysLeft and ExpirationDate show the same translated label
            // instead of a number and a date.
            if (licenseData.IsCryptlex() && days == Welvidex.Protection.Managed.CryptlexLicenseUtilityManagerCs.GetLifetimeDaysLeft())
            {
                daysLeft = expirationDate = translator.Translate(TranslatableStringIds.Lifetime, "Lifetime");
            }
            else
            {
                daysLeft = days.ToString();
                expirationDate = licenseData.GetExpirationDate();
                // A date that parses is rewritten in a fixed format. Otherwise the text from
                // GetExpirationDate is kept as it is.
                if (DateTime.TryParse(expirationDate, out DateTime date))
                {
                    expirationDate = date.ToString("dd-MMM-yyyy");
                }
            }

            licenseType = GetLicenseTypeString(licenseData.licenseMode);
            if (licenseData.IsCryptlex())
                licenseSystem = LicenseSystem.Cryptlex;
            else if (licenseData.IsFlex())
                licenseSystem = LicenseSystem.Flex;
        }

        /// <summary>
        /// Joins the version name (for the Cryptlex data type) or the product name with the release
        /// version, always with a space between. If both parts are null or empty, the result is
        /// just " ".
        /// </summary>
        public static string GetProductDisplayName(Welvidex.Protection.Managed.LicenseDataCs licenseData)
        {
            string productFullName;
            if (licenseData is Welvidex.Protection.Managed.CryptlexLicenseDataCs cryptlexLicense)
            {
                productFullName = cryptlexLicense.productVersionName + " " + licenseData.releaseVersion;
            }
            else
            {
                productFullName = licenseData.productName + " " + licenseData.releaseVersion;
            }

            if (licenseData is Welvidex.Protection.Managed.NamedUserLicenseDataCs namedUserLicense)
            {
                // A single space counts as whitespace. So when both name parts are empty and the
                // named-user license is inactive, the display name falls back to the plain product
                // name.
                if (!namedUserLicense.active && string.IsNullOrWhiteSpace(productFullName))
                {
                    productFullName = licenseData.productName;
                }
            }

            return productFullName;
        }

        /// <summary>
        /// Converts license type to string
        /// </summary>
        /// <param name="licenseType">The LicenseMode</param>
        /// <returns>The license mode string to display</returns>
        private string GetLicenseTypeString(Welvidex.Protection.Managed.LicenseModeCs licenseType)
        {
            string sLicenseType;
            switch (licenseType)
            {
                case Welvidex.Protection.Managed.LicenseModeCs.Demo:
                    sLicenseType = translator.Translate(TranslatableStringIds.Demo, "Demo");
                    break;
                case Welvidex.Protection.Managed.LicenseModeCs.Eval:
                    sLicenseType = translator.Translate(TranslatableStringIds.Evaluation, "Evaluation");
                    break;
                case Welvidex.Protection.Managed.LicenseModeCs.Education:
                    sLicenseType = translator.Translate(TranslatableStringIds.Educational, "Educational");
                    break;
                case Welvidex.Protection.Managed.LicenseModeCs.Commercial:
                    sLicenseType = translator.Translate(TranslatableStringIds.Commercial, "Commercial");
                    break;
                case Welvidex.Protection.Managed.LicenseModeCs.Reseller:
                    sLicenseType = translator.Translate(TranslatableStringIds.Reseller, "Reseller");
                    break;
                case Welvidex.Protection.Managed.LicenseModeCs.Internal:
                    sLicenseType = translator.Translate(TranslatableStringIds.Internal, "Internal");
                    break;
                case Welvidex.Protection.Managed.LicenseModeCs.HomeUse:
                    sLicenseType = translator.Translate(TranslatableStringIds.HomeUse, "Home Use");
                    break;
                default:
                    // Any mode not listed returns an untranslated "-".
                    return "-";
            }

            return sLicenseType;
        }
    }

    /// <summary>
    /// Item for binding to named user license data
    /// </summary>
    public class NamedUserLicenseListItem : LicenseListItem
    {
        /// <summary>
        /// Starts as the license data's active flag and afterwards changes only when the parent
        /// reports success.
        /// </summary>
        private bool active;
        /// <summary>
        /// May be null. In that case both calls in the Active setter evaluate to false, and the
        /// value can never change.
        /// </summary>
        private LicenseManagerPageDataContext parent;

        /// <summary>
        /// Get or set whether the named user license is active on this device
        /// </summary>
        public bool Active
        {
            get
            {
                return active;
            }

            set
            {
                // Setting the current value does nothing. On failure, active is left as it was and
                // no notification is raised, so a bound checkbox can show a state that differs
                // from this field. On success, the parent also rebuilds its LicenseList with new
                // items.
                if (active != value)
                {
                    // We only want to change the activation if it is successful
                    bool success = false;
                    if (value)
                    {
                        success = parent?.ActivateNamedUserLicense(this) ?? false;
                    }
                    else
                    {
                        success = parent?.DeactivateNamedUserLicense(this) ?? false;
                    }

                    if (success)
                    {
                        active = value;
                        FirePropertyChanged(nameof(Active));
                    }
                }
            }
        }

        /// <summary>
        /// Construtor
        /// </summary>
        /// <param name="translator">Translator</param>
        /// <param name="licenseData">The license data</param>
        /// <param name="parent">The LicenseManagerPageDataContext</param>
        public NamedUserLicenseListItem(ITranslator translator, Welvidex.Protection.Managed.NamedUserLicenseDataCs licenseData, LicenseManagerPageDataContext parent)
            : base(translator, licenseData)
        {
            active = licenseData?.active ?? false;
            this.parent = parent;
        }
    }
}
