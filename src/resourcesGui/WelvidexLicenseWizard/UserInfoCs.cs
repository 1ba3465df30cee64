/*
 * Collects the user details for a license wizard form and checks that the required ones are filled
 * in. Each setter stores its value and raises change notifications. Fields that have a Required
 * flag also raise that flag, so the view can show what is missing as the user types. Choosing an
 * entry in Countries, which the constructor loads through LicenseWrapperManager, copies its name,
 * abbreviation and email into Country, CountryAbbreviation and InfoEmail. Validate tests the
 * required fields and records the first failure in InvalidatedAtLeastOnce. Labels come from
 * LicenseWizardData.Translate.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace resourcesGui.WelvidexLicenseWizard
{
    public class UserInfoCs : resourcesGui.DataContextBase
    {
        private string country = string.Empty;
        private string company = string.Empty;
        private string name = string.Empty;
        private string surname = string.Empty;
        private string address = string.Empty;
        private string city = string.Empty;
        private string region = string.Empty;
        private string zip = string.Empty;
        private string email = string.Empty;
        private string phone = string.Empty;
        private string fax = string.Empty;
        private string seller = string.Empty;
        private string activity = string.Empty;
        private string license = string.Empty;
        private string infoEmail = string.Empty;
        private string countryAbbreviation = string.Empty;
        private string additionalInfo = string.Empty;
        /// <summary>
        /// Stays null when licenseWizardData is null or GetCountries does not return true.
        /// </summary>
        private ObservableCollection<CountryDataCs>? countries;
        private CountryDataCs? selectedCountry;
        private bool isStudent;
        private bool isTrial = false;
        /// <summary>
        /// Starts false and becomes true on the first failed Validate. Nothing in this class sets
        /// it back to false.
        /// </summary>
        private bool invalidatedAtLeastOnce = false;

        /// <summary>
        /// Nullable even though the constructor takes it. While it is null, every Str label
        /// property returns null.
        /// </summary>
        private LicenseWizardData? licenseWizardData;

        /// <summary>
        /// A setter whose field has a Required flag also raises that flag's name. The flag is
        /// computed from the field and has no setter of its own that could notify.
        /// </summary>
        public string Country
        {
            get { return country; }
            set
            {
                // Writing Country directly leaves SelectedCountry, CountryAbbreviation and
                // InfoEmail unchanged. Only the SelectedCountry setter keeps them consistent.
                country = value;
                FirePropertiesChanged(new string[] { "Country", "CountryRequired" });
            }
        }

        public string Company
        {
            get { return company; }
            set
            {
                company = value;
                FirePropertiesChanged(new string[] { "Company", "CompanyRequired" });
            }
        }

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                FirePropertiesChanged(new string[] { "Name", "NameRequired" });
            }
        }

        public string Surname
        {
            get { return surname; }
            set
            {
                surname = value;
                FirePropertiesChanged(new string[] { "Surname", "SurnameRequired" });
            }
        }

        public string Address
        {
            get { return address; }
            set
            {
                address = value;
                FirePropertiesChanged(new string[] { "Address", "AddressRequired" });
            }
        }

        public string City
        {
            get { return city; }
            set
            {
                city = value;
                FirePropertiesChanged(new string[] { "City", "CityRequired" });
            }
        }

        /// <summary>
        /// Region, Zip, Fax, Seller, Activity, License and the remaining plain properties raise
        /// only their own name. They have no Required flag and do not affect Validate.
        /// </summary>
        public string Region
        {
            get { return region; }
            set
            {
                region = value;
                FirePropertyChanged("Region");
            }
        }

        public string Zip
        {
            get { return zip; }
            set
            {
                zip = value;
                FirePropertyChanged("Zip");
            }
        }

        public string EMail
        {
            get { return email; }
            set
            {
                email = value;
                FirePropertiesChanged(new string[] { "EMail", "EmailRequired" });
            }
        }

        public string Phone
        {
            get { return phone; }
            set
            {
                phone = value;
                FirePropertiesChanged(new string[] { "Phone", "PhoneRequired" });
            }
        }

        public string Fax
        {
            get { return fax; }
            set
            {
                fax = value;
                FirePropertyChanged("Fax");
            }
        }

        public string Seller
        {
            get { return seller; }
            set
            {
                seller = value;
                FirePropertyChanged("Seller");
            }
        }

        public string Activity
        {
            get { return activity; }
            set
            {
                activity = value;
                FirePropertyChanged("Activity");
            }
        }

        public string License
        {
            get { return license; }
            set
            {
                license = value;
                FirePropertyChanged("License");
            }
        }

        public string InfoEmail
        {
            get { return infoEmail; }
            set
            {
                infoEmail = value;
                FirePropertyChanged("InfoEmail");
            }
        }

        public string CountryAbbreviation
        {
            get { return countryAbbreviation; }
            set
            {
                countryAbbreviation = value;
                FirePropertyChanged("CountryAbbreviation");
            }
        }

        public bool IsTrial
        {
            get { return isTrial; }
            set
            {
                isTrial = value;
                FirePropertyChanged("IsTrial");
            }
        }

        public string AdditionalInfo
        {
            get { return additionalInfo; }
            set
            {
                additionalInfo = value;
                FirePropertyChanged("AdditionalInfo");
            }
        }

        public ObservableCollection<CountryDataCs>? Countries
        {
            get { return countries; }
            set
            {
                countries = value;
                FirePropertyChanged("Countries");
            }
        }


        /// <summary>
        /// Selecting an entry sets the three copied properties through their setters, so
        /// CountryRequired is raised as well. An entry with a non-empty Name makes CountryRequired
        /// false. Setting null clears all three to empty, which makes CountryRequired true.
        /// </summary>
        public CountryDataCs? SelectedCountry
        {
            get { return selectedCountry; }
            set
            {
                selectedCountry = value;
                FirePropertyChanged("SelectedCountry");

                Country = selectedCountry?.Name ?? string.Empty;
                CountryAbbreviation = selectedCountry?.Abbreviation ?? string.Empty;
                InfoEmail = selectedCountry?.Email ?? string.Empty;
            }
        }

        public bool IsStudent
        {
            get { return isStudent; }
            set
            {
                isStudent = value;
                FirePropertyChanged("IsStudent");
            }
        }

        /// <summary>
        /// Each flag is true for a null, empty or whitespace-only value. For example, a surname of
        /// two spaces counts as missing. The flags read the backing fields, so they are recomputed
        /// on every read.
        /// </summary>
        public bool NameRequired => string.IsNullOrWhiteSpace(name);

        public bool SurnameRequired => string.IsNullOrWhiteSpace(surname);

        public bool EmailRequired => string.IsNullOrWhiteSpace(email);

        public bool PhoneRequired => string.IsNullOrWhiteSpace(phone);

        public bool CompanyRequired => string.IsNullOrWhiteSpace(company);

        public bool CityRequired => string.IsNullOrWhiteSpace(city);

        public bool CountryRequired => string.IsNullOrWhiteSpace(country);

        public bool AddressRequired => string.IsNullOrWhiteSpace(address);

        public bool InvalidatedAtLeastOnce
        {
            get { return invalidatedAtLeastOnce; }
            set
            {
                invalidatedAtLeastOnce = value;
                FirePropertyChanged("InvalidatedAtLeastOnce");
            }
        }

        /// <summary>
        /// Each label passes its id and an English text to Translate on every read. These labels
        /// raise no notifications, so a view reads them once when it binds.
        /// </summary>
        public string StrName => licenseWizardData?.Translate(TranslatableStringIds.Name, "Name");

        public string StrSurname => licenseWizardData?.Translate(TranslatableStringIds.Surname, "Surname");

        public string StrEmail => licenseWizardData?.Translate(TranslatableStringIds.Email, "E-mail");

        public string StrPhoneNumber => licenseWizardData?.Translate(TranslatableStringIds.PhoneNumber, "Phone number");

        public string StrCompany => licenseWizardData?.Translate(TranslatableStringIds.Company, "Company");

        public string StrAreYouStudent => licenseWizardData?.Translate(TranslatableStringIds.AreYouStudent, "Are you a student?");

        public string StrCity => licenseWizardData?.Translate(TranslatableStringIds.City, "City");

        public string StrZipCode => licenseWizardData?.Translate(TranslatableStringIds.ZipCode, "Zip code");

        public string StrCountry => licenseWizardData?.Translate(TranslatableStringIds.Country, "Country");

        public string StrAddress => licenseWizardData?.Translate(TranslatableStringIds.Address, "Address");

        public string StrOptional => licenseWizardData?.Translate(TranslatableStringIds.Optional, "optional");

        public string StrRequired => licenseWizardData?.Translate(TranslatableStringIds.Required, "*required");

        /// <summary>
        /// GetCountries fills countryList through ref. Only a true result creates Countries, and
        /// `is true` also treats a null licenseWizardData as failure.
        /// </summary>
        public UserInfoCs(LicenseWizardData licenseWizardData)
        {
            this.licenseWizardData = licenseWizardData;

            List<CountryDataCs>? countryList = null;
            if (licenseWizardData?.LicenseWrapperManager.GetCountries(ref countryList) is true)
            {
                Countries = new ObservableCollection<CountryDataCs>(countryList);
            }
            // Runs the SelectedCountry cascade. Country, CountryAbbreviation and InfoEmail are set
            // to empty with notifications, and no country is selected.
            SelectedCountry = null;
        }

        /// <summary>
        /// Returns true only when Name, Surname, EMail, Phone, Company and Country all contain more
        /// than whitespace. For example, if every field is filled except Phone, PhoneRequired is
        /// true, so the result is false and InvalidatedAtLeastOnce becomes true.
        /// </summary>
        public bool Validate()
        {
            bool valid = !NameRequired && !SurnameRequired && !EmailRequired && !PhoneRequired && !CompanyRequired && !CountryRequired;

            if(!valid)
            {
                // Only ever sets true. A later successful call leaves the flag as it is.
                InvalidatedAtLeastOnce = true;
            }

            return valid;
        }
    }
}
