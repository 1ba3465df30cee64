/*
 * Checks the evaluation form's required-field validation and how a license summary takes its
 * product name from the About window's details.
 */
using System.Runtime.Serialization;
using resourcesGui.WelvidexLicenseWizard;
using Welvidex.Common.About;
using Xunit;

namespace Tests
{
    public class ResourcesGuiTests
    {
        /// <summary>
        /// The form is made without its constructor, which reaches the wizard data and so WPF,
        /// absent under Mono.
        /// </summary>
        [Fact]
        public void EvaluationFormNeedsEveryRequiredField()
        {
            var form = (UserInfoCs)FormatterServices.GetUninitializedObject(typeof(UserInfoCs));
            form.Name = "Ana";
            form.Surname = "Pop";
            form.EMail = "ana@example.com";
            form.Phone = "123";
            form.Company = "Welvidex";
            // Every text field is filled, but with no country selected the form is invalid, and
            // InvalidatedAtLeastOnce records the failure.
            Assert.False(form.Validate());
            Assert.True(form.InvalidatedAtLeastOnce);

            // Selecting a country also sets the abbreviation and the info e-mail shown by the
            // form.
            form.SelectedCountry = new CountryDataCs { Name = "Romania", Abbreviation = "RO", Email = "ro@example.com" };
            Assert.Equal("RO", form.CountryAbbreviation);
            Assert.Equal("ro@example.com", form.InfoEmail);
            Assert.True(form.Validate());

            // A phone of only spaces counts as missing, and so does clearing the country.
            form.Phone = "  ";
            Assert.False(form.Validate());
            form.Phone = "123";
            form.SelectedCountry = null;
            Assert.False(form.Validate());
        }

        [Fact]
        public void LicenseSummaryTakesItsNameFromTheDetailWithTheSameSerial()
        {
            var about = new AboutWndDataContext();
            about.DetailItems.Add(new LicenseDetail { SerialNumber = "SN-1", LicenseProductName = "Welvidex Frame" });
            about.DetailItems.Add(new LicenseDetail { LicenseProductName = "No serial" });

            // A matching serial takes the detail's name. The serial "-" matches a detail with no
            // serial, and an unmatched serial gives "-". An explicit ProductName overrides the
            // lookup.
            Assert.Equal("Welvidex Frame", new LicenseSummary { Parent = about, SerialNumber = "SN-1" }.ProductName);
            Assert.Equal("No serial", new LicenseSummary { Parent = about, SerialNumber = "-" }.ProductName);
            Assert.Equal("-", new LicenseSummary { Parent = about, SerialNumber = "SN-2" }.ProductName);
            Assert.Equal("Named", new LicenseSummary { Parent = about, SerialNumber = "SN-1", ProductName = "Named" }.ProductName);
            // A detail with no expiration date shows "-".
            Assert.Equal("-", about.DetailItems[1].ExpirationDate);
        }
    }
}
