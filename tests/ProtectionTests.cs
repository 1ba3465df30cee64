/*
 * Exercises the managed license managers, offline request files, floating-server settings, Flex
 * days-left and the logger. These tests share static state and one settings file on disk, so test
 * parallelization is turned off for the assembly to stop their writes from interleaving.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Welvidex.Protection.Managed;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class ProtectionTests
    {
        /// <summary>
        /// Mixed case is deliberate; the key check ignores case.
        /// </summary>
        const string CryptlexKey = "ab12cd-EF34GH-ij56kl-MN78OP-qr90st-UV12WX";
        const string FlexKey = "SP5M-P80A-K52U-ZAS1-Y39N-2GUX-64C8-UP0P";

        [Fact]
        public void EachManagerClaimsOnlyItsOwnKeyShape()
        {
            var cryptlex = new CryptlexLicenseUtilityManagerCs();
            var flex = new FlexLicenseUtilityManagerCs();
            Assert.True(cryptlex.CheckKey(CryptlexKey));
            Assert.False(flex.CheckKey(CryptlexKey));
            Assert.True(flex.CheckKey(FlexKey.ToLowerInvariant()));
            Assert.False(cryptlex.CheckKey(FlexKey));
            // The inputs are too few groups, a punctuation character, an empty string and null,
            // and both managers must reject every one.
            foreach (var malformed in new[] { "SP5M-P80A-K52U", "SP5M-P80A-K52U-ZAS1-Y39N-2GUX-64C8-UP0!", "", null })
            {
                Assert.False(cryptlex.CheckKey(malformed));
                Assert.False(flex.CheckKey(malformed));
            }
        }

        [Fact]
        public void ActivationIsRefusedWithAMessage()
        {
            foreach (LicenseUtilityManagerCs manager in new LicenseUtilityManagerCs[] { new CryptlexLicenseUtilityManagerCs(), new FlexLicenseUtilityManagerCs() })
            {
                string online = null, offline = null;
                // Each manager gets the key shape it accepts, so the refusal comes from the
                // service and not from the key check.
                Assert.False(manager.ActivateOnline(manager is FlexLicenseUtilityManagerCs ? FlexKey : CryptlexKey, "999977-FR-YCSAJ38", ref online));
                Assert.Contains("refused", online);
                Assert.False(manager.ActivateOffline("response.xml", ref offline));
                Assert.Contains("refused", offline);
                // After refused activations no license may be listed as active.
                Assert.Empty(manager.GetAllActiveLicenses());
            }
            Assert.Empty(new CryptlexLicenseUtilityManagerCs().GetNamedUserLicenses());
            string key = null, serial = null;
            // The activation above stored its key and serial before it was refused, so they can be
            // read back here.
            Assert.True(LicenseUtilityManagerCs.GetLastActivationKeyAndSerial(ref key, ref serial));
            Assert.Equal("999977-FR-YCSAJ38", serial);
        }

        [Fact]
        public void OfflineActivationRequestHoldsKeyAndSerial()
        {
            // A unique temporary name keeps runs from reading each other's files.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            new CryptlexLicenseUtilityManagerCs().GenerateRequestFileForOfflineActivation(CryptlexKey, "SERIAL-1", path);
            var request = new XmlDocument();
            request.Load(path);
            Assert.Equal(CryptlexKey, request.DocumentElement["Key"].InnerText);
            Assert.Equal("SERIAL-1", request.DocumentElement["SerialNumber"].InnerText);
            File.Delete(path);
        }

        [Fact]
        public void FloatingServerIsKeptUnlessOverwritten()
        {
            var flex = new FlexLicenseUtilityManagerCs();
            // Any registration left by an earlier run is removed first, because the settings file
            // persists between runs.
            flex.UnregisterFloatingServer("127.0.0.1", "27000");
            flex.UnregisterFloatingServer("127.0.0.2", "27001");
            Assert.True(flex.RegisterFloatingServer("127.0.0.1", "27000", false));
            Assert.False(flex.RegisterFloatingServer("127.0.0.2", "27001", false));
            Assert.False(flex.UnregisterFloatingServer("127.0.0.2", "27001"));
            Assert.True(flex.RegisterFloatingServer("127.0.0.2", "27001", true));
            Assert.True(flex.UnregisterFloatingServer("127.0.0.2", "27001"));
        }

        [Fact]
        public void FlexDaysLeftFollowTheExpirationDate()
        {
            var license = new FlexLicenseDataCs { expirationDate = DateTime.Now.AddDays(-3).ToString() };
            // The test expects -1 for a date three days past, 0 for text that does not parse as a
            // date, and 10 for midnight ten days ahead.
            Assert.Equal(-1, license.GetDaysLeft());
            license.expirationDate = "not a date";
            Assert.Equal(0, license.GetDaysLeft());
            license.expirationDate = DateTime.Now.Date.AddDays(10).ToString();
            Assert.Equal(10, license.GetDaysLeft());
        }

        [Fact]
        public void LoggerWritesAnEntryAndSavesTheDaysLog()
        {
            // Logging a web-information check is expected to mark the products XML as already
            // downloaded today.
            Assert.True(Logger.LogAction("checked", LogActionCode.WEB_INFORMATIONS_CHECKED));
            Assert.True(Logger.IsProductsXmlAlreadyDownloadedToday());
            Assert.True(Logger.SaveLog());
            var saved = new XmlDocument();
            saved.Load(Logger.GenerateLogFilePath());
            // The saved log must contain an Action element whose Details attribute holds the
            // logged text.
            Assert.Contains(saved.GetElementsByTagName("Action").Cast<XmlNode>(), n => n.Attributes["Details"].Value == "checked");
        }
    }
}
