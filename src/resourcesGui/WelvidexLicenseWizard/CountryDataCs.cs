/*
 * Holds one country entry with a numeric id, a name, an abbreviation and an email, as an object a
 * view can bind to. Each property setter stores the value and calls FirePropertyChanged, even when
 * the value has not changed. The backing fields are public, so writing them directly changes the
 * value without any notification. UserInfoCs reads Name, Abbreviation and Email from the selected
 * entry.
 */
namespace resourcesGui.WelvidexLicenseWizard
{
    public class CountryDataCs : resourcesGui.DataContextBase
    {
        public int id = 0;
        public string name = string.Empty;
        public string abbreviation = string.Empty;
        public string email = string.Empty;

        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
                FirePropertyChanged("Id");
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                FirePropertyChanged("Name");
            }
        }

        public string Abbreviation
        {
            get
            {
                return abbreviation;
            }
            set
            {
                abbreviation = value;
                FirePropertyChanged("Abbreviation");
            }
        }

        public string Email
        {
            get
            {
                return email;
            }
            set
            {
                email = value;
                FirePropertyChanged("Email");
            }
        }
    }
}
