/*
 * Runs the utility as a console tool when arguments are given. Handle attaches the parent console,
 * ParseCommandType takes an optional leading action word off the list, and the activate or return
 * handler reads the /SN: and /ACTID: values through ParseKeys. License managers come from a
 * caller-supplied factory, and the first whose CheckKey accepts the activation ID is used. Results
 * are printed to the console, and the out error code carries Ok or Error back to the caller for
 * use as the exit code. ParseCommandType must run before ParseKeys, because ParseKeys needs
 * exactly two arguments left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvidex.Protection.Managed;
using LicenseUtility.GUI;

namespace LicenseUtility
{
    /// <summary>
    /// This static class handles all logic linked to command line arguments.
    /// </summary>
    internal static class CommandLineHandler
    {
        /// <summary>
        /// None means the first argument was not an action word; Handle then runs Activate on the
        /// unchanged list.
        /// </summary>
        public enum CommandActions
        {
            None,
            Help,
            Activate,
            Return,
        }

        /// <summary>
        /// Ok is 0 and Error is 1 by declaration order, and Main returns the value as the process
        /// exit code, so reordering these changes exit codes.
        /// </summary>
        public enum ErrorCodes
        {
            Ok,
            Error
        }

        /// <summary>
        /// Argument names are matched with a leading slash and a trailing colon, e.g. "/SN:",
        /// ignoring case, in ParseKeys.
        /// </summary>
        private const string ARGUMENT_NAME_SERIAL_NUMBER = "SN";
        private const string ARGUMENT_NAME_ACTIVATION_ID = "ACTID";
        /// <summary>
        /// Accepted only as "/all", and only when it is the sole argument left after "return".
        /// </summary>
        private const string ARGUMENT_NAME_ALL = "all";

        // Actions
        private const string ACTION_HELP = "help";
        /// <summary>
        /// Action words are compared with the first argument in ParseCommandType, ignoring case
        /// under the current culture.
        /// </summary>
        private const string ACTION_ACTIVATE = "activate";
        private const string ACTION_RETURN = "return";

        // Help details
        private const string EXAMPLE_SERIAL_NUMBER = "999977-FR-YCSAJ38";
        /// <summary>
        /// Example values appear only in the help text; nothing parses or checks them.
        /// </summary>
        private const string EXAMPLE_ACTIVATION_ID = "SP5M-P80A-K52U-ZAS1-Y39N-2GUX-64C8-UP0P";

        /// <summary>
        /// Prints a help menu on the console
        /// </summary>
        private static void OutputHelp()
        {
            // Activation is listed twice, with and without the action word, because a missing
            // action defaults to activation.
            System.Console.WriteLine("WELVIDEX License Utility command line help:");
            System.Console.WriteLine(Environment.NewLine + "Activate a license specified by Serial Number and Activation ID:");
            OutputHelpExample("activate /SN:" + EXAMPLE_SERIAL_NUMBER + " /ACTID:" + EXAMPLE_ACTIVATION_ID);
            OutputHelpExample("/SN:" + EXAMPLE_SERIAL_NUMBER + " /ACTID:" + EXAMPLE_ACTIVATION_ID);

            System.Console.WriteLine(Environment.NewLine + "Deactivate a license specified by Serial Number and Activation ID:");
            OutputHelpExample("return /SN:" + EXAMPLE_SERIAL_NUMBER + " /ACTID:" + EXAMPLE_ACTIVATION_ID);

            System.Console.WriteLine(Environment.NewLine + "Deactivate all licenses:");
            OutputHelpExample("return /" + ARGUMENT_NAME_ALL);

            System.Console.WriteLine(Environment.NewLine + "Display this help menu:");
            OutputHelpExample(ACTION_HELP);
        }

        /// <summary>
        /// Prints command line examples on the console
        /// </summary>
        /// <param name="arguments">The command line example</param>
        private static void OutputHelpExample(string arguments)
        {
            // The running process name plus ".exe" is used, so the examples match the executable's
            // actual name; e.g. a process named LicenseUtility prints a tab, then
            // "LicenseUtility.exe help".
            System.Console.WriteLine("\t" + System.Diagnostics.Process.GetCurrentProcess().ProcessName + ".exe " + arguments);
        }

        /// <summary>
        /// Prints an error on the console
        /// </summary>
        /// <param name="message">Error to output on the console</param>
        private static void OutputError(string message)
        {
            // A null or empty message, e.g. when ActivateOnline fails without filling its error
            // text, gets a generic hint to check the keys; any other message is prefixed with
            // "Error: ".
            if (string.IsNullOrEmpty(message))
            {
                System.Console.WriteLine("An error has occurred! Double-check if the provided serial number and activation keys are correct.");
            }
            else
            {
                System.Console.WriteLine("Error: " + message);
            }
        }

        /// <summary>
        /// Prints a success message on the console
        /// </summary>
        private static void OutputSuccess()
        {
            System.Console.WriteLine("Success!");
        }

        /// <summary>
        /// Returns false without output when args is empty, which tells Main to open the window
        /// instead; otherwise returns true after handling, with errorCode set by the chosen
        /// handler. The list is changed in place when it starts with an action word.
        /// </summary>
        internal static bool Handle(List<string> args, Func<List<LicenseUtilityManagerCs>> GetLicenseManagers, out ErrorCodes errorCode)
        {
            errorCode = ErrorCodes.Ok;

            if (!args.Any())
            {
                return false;
            }

            // Attaching must come before the first Console.WriteLine so the output reaches the
            // console that launched the process.
            ConsoleAttacher.Attach();

            System.Console.WriteLine();

            CommandActions commandType;
            // A recognized action word is removed from args here, so the handlers see only the key
            // arguments.
            ParseCommandType(args, out commandType);

            // e.g. "/SN:x /ACTID:y" has no action word, so nothing is removed and activation runs
            // on both arguments.
            if (commandType == CommandActions.None)
            {
                // Default action is Activate
                System.Console.WriteLine("No action has been specified. Activation is considered by default...");
                System.Console.WriteLine();
                commandType = CommandActions.Activate;
            }

            switch (commandType)
            {
                // Help leaves errorCode at Ok.
                case CommandActions.Help:
                    {
                        OutputHelp();
                        break;
                    }
                case CommandActions.Activate:
                    {
                        HandleActivateAction(args, GetLicenseManagers, out errorCode);
                        break;
                    }
                case CommandActions.Return:
                    {
                        HandleReturnAction(args, GetLicenseManagers, out errorCode);
                        break;
                    }
            }

            return true;
        }

        /// <summary>
        /// Parses the keys, picks the license manager that accepts the activation ID, and activates
        /// online; each failure step sets Error and prints either help or an error.
        /// </summary>
        internal static void HandleActivateAction(List<string> args, Func<List<LicenseUtilityManagerCs>> GetLicenseManagers, out ErrorCodes errorCode)
        {
            errorCode = ErrorCodes.Ok;

            string activationKey;
            string serialNumber;

            // Fails when the argument count isn't exactly two or either value is missing or empty;
            // help is shown instead of an error message.
            if (!ParseKeys(args, out serialNumber, out activationKey))
            {
                errorCode = ErrorCodes.Error;
                OutputHelp();
                return;
            }

            System.Console.WriteLine("Attempting to activate a license by using the Serial Number " + serialNumber + " and Activation ID " + activationKey + "...");

            // Managers are tried in list order, so when more than one accepts the key, the earlier
            // one wins.
            var licenseManager = GetLicenseManagers().FirstOrDefault(x => x.CheckKey(activationKey));
            if (licenseManager == null)
            {
                errorCode = ErrorCodes.Error;
                OutputError("Invalid Activation ID.");
                return;
            }

            string errorMessage = null;
            // errorMessage may be left null on failure; OutputError then prints the generic hint.
            if (licenseManager.ActivateOnline(activationKey, serialNumber, ref errorMessage))
            {
                OutputSuccess();
                return;
            }

            errorCode = ErrorCodes.Error;
            OutputError(errorMessage);
        }

        /// <summary>
        /// Works in two modes: "/all" as the only remaining argument deactivates every active
        /// license from every manager; otherwise one license is chosen by serial number and
        /// activation ID.
        /// </summary>
        internal static void HandleReturnAction(List<string> args, Func<List<LicenseUtilityManagerCs>> GetLicenseManagers, out ErrorCodes errorCode)
        {
            errorCode = ErrorCodes.Ok;

            // The count check means "return /all /SN:x" is not the all-licenses mode; it falls
            // through to ParseKeys, which fails because no /ACTID: value is present.
            var shouldDeactivateAll = args.Count == 1 && args.Any(arg => arg.Equals("/" + ARGUMENT_NAME_ALL, StringComparison.InvariantCultureIgnoreCase));

            if (shouldDeactivateAll)
            {
                // Licenses are gathered per manager before anything is deactivated, so the total
                // is known for the summary, the separators and the final success check.
                var licenseManagersWithAllActiveLicenses = new Dictionary<LicenseUtilityManagerCs, List<LicenseDataCs>>();
                List<LicenseUtilityManagerCs> licenseManagers = GetLicenseManagers();

                foreach (LicenseUtilityManagerCs manager in licenseManagers)
                {
                    licenseManagersWithAllActiveLicenses[manager] = manager.GetAllActiveLicenses();
                }

                int amountOfLicenses = licenseManagersWithAllActiveLicenses.Sum(x => x.Value.Count);
                // Finding no active license at all is reported as Error.
                if (amountOfLicenses == 0)
                {
                    errorCode = ErrorCodes.Error;
                    System.Console.WriteLine("Couldn't find any active license.");
                    return;
                }

                System.Console.WriteLine($"Amount of active licenses found: {amountOfLicenses}. Attempting to deactivate...");

                int amountOfDeactivatedLicenses = 0;
                // currentDeactivatedLicense counts attempts and supplies the 1-based printed
                // index; amountOfDeactivatedLicenses counts only successes.
                int currentDeactivatedLicense = 0;
                foreach (var keyValue in licenseManagersWithAllActiveLicenses)
                {
                    foreach (LicenseDataCs licenseData in keyValue.Value)
                    {
                        System.Console.WriteLine($"{++currentDeactivatedLicense}. {LicenseUtility.GUI.LicenseListItem.GetProductDisplayName(licenseData)} - Serial Number: {licenseData.serialNumber}, Activation ID: {licenseData.key}...");

                        string errorMessage = null;
                        // A failed deactivation doesn't stop the loop; the remaining licenses are
                        // still tried.
                        bool success = DeactivateLicense(keyValue.Key, licenseData, out errorMessage);

                        if (success)
                        {
                            ++amountOfDeactivatedLicenses;
                            OutputSuccess();
                        }
                        else
                        {
                            OutputError(errorMessage);
                        }

                        // Prints a blank line between entries but not after the last; with 3
                        // licenses, blank lines follow only the 1st and 2nd.
                        if (currentDeactivatedLicense != amountOfLicenses)
                        {
                            System.Console.WriteLine();
                        }
                    }
                }

                // Any failure yields Error, e.g. when 2 of 3 licenses were deactivated.
                if (amountOfDeactivatedLicenses != amountOfLicenses)
                {
                    errorCode = ErrorCodes.Error;
                }

                return;
            }

            string activationKey;
            string serialNumber;

            if (!ParseKeys(args, out serialNumber, out activationKey))
            {
                errorCode = ErrorCodes.Error;
                OutputHelp();
                return;
            }

            // As in activation, the manager is chosen by CheckKey. The key must then also match
            // one of that manager's active licenses, compared ignoring case. The serial number is
            // never matched; it only appears in the messages.
            var licenseManager = GetLicenseManagers().FirstOrDefault(x => x.CheckKey(activationKey));
            if (licenseManager == null)
            {
                errorCode = ErrorCodes.Error;
                OutputError("Invalid Activation ID.");
                return;
            }

            bool deactivationSuccess = false;
            string deactivationErrorMessage = null;
            LicenseDataCs currentLicenseData = licenseManager.GetAllActiveLicenses()
                .FirstOrDefault(x => x.key.Equals(activationKey, StringComparison.InvariantCultureIgnoreCase));

            // With no match, deactivationSuccess stays false, so the message goes to the shared
            // error output below.
            if (currentLicenseData == null)
            {
                deactivationErrorMessage = $"No license has been found with the Serial Number {serialNumber} and Activation ID {activationKey}!";
            }
            else
            {
                System.Console.WriteLine("Attempting to deactivate " + LicenseUtility.GUI.LicenseListItem.GetProductDisplayName(currentLicenseData) + " (Serial Number: " + serialNumber + ", Activation ID: " + activationKey + ")...");
                deactivationSuccess = DeactivateLicense(licenseManager, currentLicenseData, out deactivationErrorMessage);
            }

            if (deactivationSuccess)
            {
                OutputSuccess();
                return;
            }

            errorCode = ErrorCodes.Error;
            OutputError(deactivationErrorMessage);
        }

        /// <summary>
        /// Dispatches on the manager's runtime type. One manager type deactivates by key. The other
        /// needs CryptlexLicenseDataCs data and deactivates by its productId. Any other manager
        /// type returns false with a null errorMessage, which prints the generic hint.
        /// </summary>
        internal static bool DeactivateLicense(LicenseUtilityManagerCs licenseManager, LicenseDataCs licenseData, out string errorMessage)
        {
            errorMessage = null;

            bool success = false;

            if (licenseManager is FlexLicenseUtilityManagerCs flexLicenseUtilityManager)
            {
                success = flexLicenseUtilityManager.DeactivateOnline(licenseData.key, ref errorMessage);
            }
            else if (licenseManager is CryptlexLicenseUtilityManagerCs cryptlexLicenseUtilityManager)
            {
                // When the license data isn't the subtype that carries productId, nothing is
                // attempted and a fixed message is returned.
                if (licenseData is CryptlexLicenseDataCs cryptlexLicenseData)
                {
                    success = cryptlexLicenseUtilityManager.Deactivate(cryptlexLicenseData.productId, ref errorMessage);
                }
                else
                {
                    errorMessage = "No license has been found with the specified Activation ID!";
                }
            }

            return success;
        }

        /// <summary>
        /// Reads args[0], so the list must not be empty; Handle checks this before calling.
        /// </summary>
        internal static void ParseCommandType(List<string> args, out CommandActions commandType)
        {
            commandType = CommandActions.None;

            // Matching ignores case, so "HELP" and "Help" both select Help.
            if (args[0].Equals(ACTION_HELP, StringComparison.CurrentCultureIgnoreCase))
            {
                commandType = CommandActions.Help;
            }
            else if (args[0].Equals(ACTION_ACTIVATE, StringComparison.CurrentCultureIgnoreCase))
            {
                commandType = CommandActions.Activate;
            }
            else if (args[0].Equals(ACTION_RETURN, StringComparison.CurrentCultureIgnoreCase))
            {
                commandType = CommandActions.Return;
            }

            // An unrecognized first argument stays in the list so ParseKeys can read it as a key
            // argument.
            if (commandType != CommandActions.None)
            {
                args.RemoveAt(0);
            }
        }

        /// <summary>
        /// Needs exactly two arguments, then finds each by its prefix, in either order; if a prefix
        /// repeats, the first match wins. For example, "/sn:123 /ActId:AB" gives "123" and "AB",
        /// while "/SN: /ACTID:AB" gives an empty serial number and fails.
        /// </summary>
        private static bool ParseKeys(List<string> args, out string serialNumber, out string activationKey)
        {
            serialNumber = null;
            activationKey = null;

            if (args.Count != 2)
            {
                return false;
            }

            string snArg = args.FirstOrDefault(arg => arg.StartsWith("/" + ARGUMENT_NAME_SERIAL_NUMBER + ":", StringComparison.InvariantCultureIgnoreCase));
            if (snArg != null)
            {
                // The value is everything after the prefix, kept as is, including any further
                // colons.
                serialNumber = snArg.Substring(("/" + ARGUMENT_NAME_SERIAL_NUMBER + ":").Length);
            }

            string actIdArg = args.FirstOrDefault(arg => arg.StartsWith("/" + ARGUMENT_NAME_ACTIVATION_ID + ":", StringComparison.InvariantCultureIgnoreCase));
            if (actIdArg != null)
            {
                activationKey = actIdArg.Substring(("/" + ARGUMENT_NAME_ACTIVATION_ID + ":").Length);
            }

            // Two /SN: arguments and no /ACTID: still pass the count check but fail here, because
            // activationKey stays null.
            return !string.IsNullOrEmpty(serialNumber) && !string.IsNullOrEmpty(activationKey);
        }

    }
}
