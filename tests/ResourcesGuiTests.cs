using Welvidex.Common.About;
using Xunit;

namespace Tests
{
    public class ResourcesGuiTests
    {
        [Fact]
        public void LicenseSummaryTakesItsNameFromTheDetailWithTheSameSerial()
        {
            var about = new AboutWndDataContext();
            about.DetailItems.Add(new LicenseDetail { SerialNumber = "SN-1", LicenseProductName = "Welvidex Frame" });
            about.DetailItems.Add(new LicenseDetail { LicenseProductName = "No serial" });

            Assert.Equal("Welvidex Frame", new LicenseSummary { Parent = about, SerialNumber = "SN-1" }.ProductName);
            Assert.Equal("No serial", new LicenseSummary { Parent = about, SerialNumber = "-" }.ProductName);
            Assert.Equal("-", new LicenseSummary { Parent = about, SerialNumber = "SN-2" }.ProductName);
            Assert.Equal("Named", new LicenseSummary { Parent = about, SerialNumber = "SN-1", ProductName = "Named" }.ProductName);
            Assert.Equal("-", about.DetailItems[1].ExpirationDate);
        }
    }
}
