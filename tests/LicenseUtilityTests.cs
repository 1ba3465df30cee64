/*
 * Runs the command-line tool in-process through LicenseUtilityApp.Main. Each test captures the
 * console output and checks the exit code and message for help, activation, bad keys, bad
 * arguments and returns.
 */
using System;
using System.IO;
using LicenseUtility;
using Xunit;

namespace Tests
{
    public class LicenseUtilityTests
    {
        const string FlexKey = "SP5M-P80A-K52U-ZAS1-Y39N-2GUX-64C8-UP0P";
        const string CryptlexKey = "ABCDEF-123456-ABCDEF-123456-ABCDEF-123456";

        static (int exitCode, string output) Run(params string[] args)
        {
            var output = new StringWriter();
            TextWriter original = Console.Out;
            // Main writes to Console.Out, so swapping it in is what lets the tests read the
            // output.
            Console.SetOut(output);
            try
            {
                return (LicenseUtilityApp.Main(args), output.ToString());
            }
            finally
            {
                // The original writer is restored even when Main throws, so later tests and the
                // runner do not write into a discarded buffer.
                Console.SetOut(original);
            }
        }

        [Fact]
        public void HelpPrintsTheHelp()
        {
            var (exitCode, output) = Run("help");
            Assert.Equal(0, exitCode);
            Assert.Contains("command line help", output);
            Assert.Contains("return /all", output);
        }

        [Fact]
        public void ActivationOfAWellFormedKeyIsRefusedByTheLicenceServer()
        {
            // Covers both key shapes and both argument forms: with the activate verb, and with no
            // verb and the switches in reverse order. Each one must reach the online activation
            // and be refused.
            foreach (var args in new[] { new[] { "activate", "/SN:999977-FR-YCSAJ38", "/ACTID:" + FlexKey }, new[] { "/ACTID:" + CryptlexKey, "/SN:999977-FR-YCSAJ38" } })
            {
                var (exitCode, output) = Run(args);
                Assert.Equal(1, exitCode);
                Assert.Contains("Error: Online activation of", output);
                Assert.Contains("refused", output);
            }
        }

        [Fact]
        public void AnUnknownKeyIsAnInvalidActivationId()
        {
            // A key that matches neither shape is rejected as invalid before any request is made.
            var (exitCode, output) = Run("activate", "/SN:1", "/ACTID:NOT-A-KEY");
            Assert.Equal(1, exitCode);
            Assert.Contains("Error: Invalid Activation ID.", output);
        }

        [Fact]
        public void MissingOrExtraArgumentsPrintTheHelp()
        {
            // A missing ACTID, an extra trailing argument and an empty value after /SN: each fall
            // back to the help text with exit code 1.
            foreach (var args in new[] { new[] { "activate", "/SN:1" }, new[] { "return", "/SN:1", "/ACTID:" + FlexKey, "extra" }, new[] { "activate", "/SN:", "/ACTID:" + FlexKey } })
            {
                var (exitCode, output) = Run(args);
                Assert.Equal(1, exitCode);
                Assert.Contains("command line help", output);
            }
        }

        [Fact]
        public void ReturningAKeyFindsNoLicence()
        {
            // No license is active, so returning by serial finds nothing, and the message names
            // the serial.
            var (exitCode, output) = Run("return", "/SN:999977-FR-YCSAJ38", "/ACTID:" + FlexKey);
            Assert.Equal(1, exitCode);
            Assert.Contains("No license has been found with the Serial Number 999977-FR-YCSAJ38", output);
        }

        [Fact]
        public void ReturningAllFindsNoActiveLicence()
        {
            // /all with no active license also exits with 1.
            var (exitCode, output) = Run("return", "/all");
            Assert.Equal(1, exitCode);
            Assert.Contains("Couldn't find any active license.", output);
        }
    }
}
