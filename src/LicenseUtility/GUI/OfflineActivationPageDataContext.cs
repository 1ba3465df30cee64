/*
 * Drives a two-step offline activation page. In the first step the user picks a folder, and a
 * request file is written there by whichever license manager, Cryptlex or Flex, accepts the
 * activation key. In the second step the user uploads a response file. Cryptlex gets it if it
 * validates the response, otherwise Flex does. For Cryptlex, the user may first be asked to accept
 * a return-blocking date. The first successful upload latches anyActivationSucceeded, which
 * disables Cancel and enables OK. Both of those commands just navigate back. The commands are
 * created in the constructor after the key and serial are set, because the property setters notify
 * generateCommand.
 */
using Welvidex.Protection.Managed;
using resourcesGui;
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;

namespace LicenseUtility.GUI
{
    public class OfflineActivationPageDataContext : NavigatorPageDataContext
    {
        private string serialNumber;
        private string activationKey;

        /// <summary>
        /// Created in InitCommands; the SerialNumber and ActivationKey setters call
        /// OnCanExecuteChanged on it, so it must exist before either setter runs.
        /// </summary>
        private MVVMCommand generateCommand;
        /// <summary>
        /// Result of the most recent upload only; a later failed upload sets it back to false.
        /// </summary>
        private bool isLastUploadSuccessful;
        /// <summary>
        /// Latch that is never reset. Once any upload succeeds, Cancel stays disabled and OK stays
        /// enabled even if a later upload fails.
        /// </summary>
        private bool anyActivationSucceeded;

        private MVVMCommand cancelCommand;
        private MVVMCommand okCommand;


        #region Properties

        public override string Title => NavigatorDataContext.Translator.Translate(TranslatableStringIds.OfflineActivation, "Offline Activation");
        /// <summary>
        /// Trimming makes whitespace-only input empty, so Generate stays disabled. Every change
        /// re-queries Generate's CanExecute.
        /// </summary>
        public string SerialNumber { get => serialNumber; set { serialNumber = value.Trim(); FirePropertyChanged(nameof(SerialNumber)); generateCommand.OnCanExecuteChanged(); } }
        public string ActivationKey { get => activationKey; set { activationKey = value.Trim(); FirePropertyChanged(nameof(ActivationKey)); generateCommand.OnCanExecuteChanged(); } }
        public bool IsLastUploadSuccessful
        {
            get => isLastUploadSuccessful;
            set
            {
                isLastUploadSuccessful = value;
                FirePropertyChanged(nameof(IsLastUploadSuccessful));

                // Only the first successful upload changes the command states; repeated successes
                // skip the notifications.
                if (value && !anyActivationSucceeded)
                {
                    anyActivationSucceeded = true;
                    cancelCommand.OnCanExecuteChanged();
                    okCommand.OnCanExecuteChanged();
                }
            }
        }

        #region Strings

        /// <summary>
        /// Each label asks the translator for its id and passes the English text as the fallback.
        /// </summary>
        public string StrActivationKey => NavigatorDataContext.Translator.Translate(TranslatableStringIds.ActivationKey, "Activation Key");
        public string StrSaveLocation => NavigatorDataContext.Translator.Translate(TranslatableStringIds.SaveLocation, "Save Location");
        public string StrSerialNumber => NavigatorDataContext.Translator.Translate(TranslatableStringIds.SerialNumber, "Serial Number");
        public string StrGenerate => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Generate, "Generate");
        public string StrUpload => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Upload, "Upload");
        public string StrActivateOffline => NavigatorDataContext.Translator.Translate(TranslatableStringIds.OfflineActivation, "Offline Activation");
        public string StrActivationFailed => NavigatorDataContext.Translator.Translate(TranslatableStringIds.ActivationFailed, "Activation failed!");
        public string StrPleaseBeSureXmlReceivedAsAnswer => NavigatorDataContext.Translator.Translate(TranslatableStringIds.PleaseBeSureXmlReceivedAsAnswer, "Please be sure that the xml file is the one received from WELVIDEX as answer to your offline license request.");
        public string StrResult => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Result, "Result");
        public string StrGenerateOfflineActivationRequest => NavigatorDataContext.Translator.Translate(TranslatableStringIds.GenerateOfflineActivationRequest, "Generate Offline Activation Request");
        public string StrEnterLicenseKeyBelow => NavigatorDataContext.Translator.Translate(TranslatableStringIds.EnterLicenseKeyBelow, "Enter your license key below, then save the activation request file somewhere convenient.");
        public string StrDownloadYourResponseFile => NavigatorDataContext.Translator.Translate(TranslatableStringIds.DownloadYourResponseFile, "Download Your Response File");
        public string StrTransferActivationRequestFile => NavigatorDataContext.Translator.Translate(TranslatableStringIds.TransferActivationRequestFile, "Transfer your activation request file to a device with internet connection and send it to");
        public string StrProceedWithActivation => NavigatorDataContext.Translator.Translate(TranslatableStringIds.ProceedWithActivation, "Proceed with activation only after you received the email with the activation response file from");
        public string StrTypicallyHappensWithinMinutes => NavigatorDataContext.Translator.Translate(TranslatableStringIds.TypicallyHappensWithinMinutes, "Typically, this happens within several minutes.");
        public string StrReturnHereUpload => NavigatorDataContext.Translator.Translate(TranslatableStringIds.ReturnHereUpload, "Return Here and Upload Response File");
        public string StrInputOfflineResponseFileActivate => NavigatorDataContext.Translator.Translate(TranslatableStringIds.InputOfflineResponseFileActivate, "Input the offline response file (from the previous step) in order to activate the product.");
        /// <summary>
        /// In the upload confirmation, this text is followed on its own line by the expiry date
        /// returned from Cryptlex validation.
        /// </summary>
        public string StrOfflineActivationWarning => NavigatorDataContext.Translator.Translate(TranslatableStringIds.OfflineActivationWarning, "Should you choose to activate this license offline, you won't be able to return it until this date:");
        public string StrDoYouWishToActivate => NavigatorDataContext.Translator.Translate(TranslatableStringIds.DoYouWishToActivate, "Do you wish to activate?");

        #endregion

        #endregion

        #region Commands

        public ICommand GenerateCommand => generateCommand;
        /// <summary>
        /// Generate is enabled only when both the serial and the key are non-empty after trimming.
        /// </summary>
        public bool GenerateCommandCanExecute => !string.IsNullOrEmpty(serialNumber) && !string.IsNullOrEmpty(activationKey);
        /// <summary>
        /// A new command object is built on every read of this property; its action runs the whole
        /// upload flow.
        /// </summary>
        public ICommand UploadCommand => new MVVMCommand(
            parameter =>
            {
                var dialog = new OpenFileDialog();
                dialog.DefaultExt = ".xml";
                // The filter limits the picker to .xml files; cancelling or choosing nothing
                // returns before any license manager is used.
                dialog.Filter = "(.xml)|*.xml";
                DialogResult result = dialog.ShowDialog();
                string fileName = dialog.FileName;
                if (result != System.Windows.Forms.DialogResult.OK || string.IsNullOrWhiteSpace(fileName))
                {
                    return;
                }

                var cryptlexLicenseManager = NavigatorDataContext.GetService<CryptlexLicenseUtilityManagerCs>();
                var flexLicenseManager = NavigatorDataContext.GetService<FlexLicenseUtilityManagerCs>();
                string message = null;
                // Cryptlex is tried first and may write a date string into message. If Cryptlex
                // rejects the file, Flex is chosen without any prior validation.
                var licenseManager = cryptlexLicenseManager.ValidateOfflineResponse(fileName, ref message) ? (LicenseUtilityManagerCs)cryptlexLicenseManager : flexLicenseManager;
                // The warning appears only for Cryptlex and only when message parses as a date
                // under the current culture. The date is shown as day, abbreviated month,
                // four-digit year and 24-hour time.
                if (licenseManager is CryptlexLicenseUtilityManagerCs && !string.IsNullOrWhiteSpace(message) && DateTime.TryParse(message, out DateTime expireDate))
                {
                    DialogResult userAgreesDialogResult = System.Windows.Forms.MessageBox.Show(StrOfflineActivationWarning + Environment.NewLine +
                        expireDate.ToString("dd-MMM-yyyy HH:mm") +
                        Environment.NewLine + StrDoYouWishToActivate,
                        StrDoYouWishToActivate, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    // Choosing No aborts before activation. If message was empty or not a date, no
                    // prompt is shown and activation goes ahead directly.
                    if (userAgreesDialogResult == DialogResult.No)
                    {
                        return;
                    }
                }

                string errorMessage = null;
                // Assigning through the property, not the field, raises the change notification
                // and can trip the success latch.
                IsLastUploadSuccessful = licenseManager.ActivateOffline(fileName, ref errorMessage);
                if (!IsLastUploadSuccessful)
                {
                    // Leading and trailing newlines are removed so the spacing in the dialog comes
                    // only from the explicit line breaks below.
                    errorMessage = errorMessage.Trim('\n');
                    System.Windows.MessageBox.Show(
                    StrActivationFailed + Environment.NewLine + errorMessage + Environment.NewLine + Environment.NewLine +
                        StrPleaseBeSureXmlReceivedAsAnswer,
                    StrResult, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            });
        public ICommand CancelCommand => cancelCommand;
        /// <summary>
        /// Cancel is available until the first successful activation.
        /// </summary>
        public bool CancelCommandCanExecute => !anyActivationSucceeded;
        public ICommand OkCommand => okCommand;
        /// <summary>
        /// OK is always the exact opposite of Cancel, so exactly one of the two is enabled at a
        /// time.
        /// </summary>
        public bool OkCommandCanExecute => !CancelCommandCanExecute;

        #endregion

        public OfflineActivationPageDataContext(NavigatorDataContext navigatorDataContext, string key, string serial, OfflineActivationPageControl parentControl) : base(navigatorDataContext, parentControl)
        {
            // Both values must be non-blank to be used. Otherwise both are replaced by the values
            // InitLastKeyAndSerial supplies. The fields are set directly, so constructor values
            // are not trimmed and no notifications fire.
            if (!string.IsNullOrWhiteSpace(key) && !string.IsNullOrWhiteSpace(serial))
            {
                this.activationKey = key;
                this.serialNumber = serial;
            }
            else
            {
                InitLastKeyAndSerial(ref activationKey, ref serialNumber);
            }

            // Must come after the key and serial are set, since the commands read them, and before
            // any setter call, since the setters use generateCommand.
            InitCommands();
        }

        private void InitCommands()
        {
            generateCommand = new MVVMCommand(
                parameter =>
                {
                    var dialog = new FolderBrowserDialog();
                    DialogResult result = dialog.ShowDialog();
                    string path = dialog.SelectedPath;
                    if (result != System.Windows.Forms.DialogResult.OK || string.IsNullOrWhiteSpace(path))
                    {
                        return;
                    }

                    // The request file name is fixed. For example, choosing folder Out gives Out
                    // plus the separator plus RequestFileActivation.xml.
                    string csvPath = path + Path.DirectorySeparatorChar + "RequestFileActivation.xml";
                    var cryptlexLicenseManager = NavigatorDataContext.GetService<CryptlexLicenseUtilityManagerCs>();
                    var flexLicenseManager = NavigatorDataContext.GetService<FlexLicenseUtilityManagerCs>();
                    string errorMessage = string.Empty;
                    // Cryptlex is checked before Flex. A key that neither manager accepts writes
                    // no file and shows no message.
                    if (cryptlexLicenseManager.CheckKey(ActivationKey))
                    {
                        cryptlexLicenseManager.GenerateRequestFileForOfflineActivation(ActivationKey, SerialNumber, csvPath);
                    }
                    else if (flexLicenseManager.CheckKey(ActivationKey))
                    {
                        flexLicenseManager.GenerateRequestFileForOfflineActivation(ActivationKey, SerialNumber, csvPath, ref errorMessage);
                    }
                },
                parameter => { return GenerateCommandCanExecute; });

            // Cancel and OK share the same action of going back one page; they differ only in when
            // each is enabled.
            void cancelAndOkCommandAction(object parameter)
            {
                NavigatorDataContext.GoBack();
            }
            cancelCommand = new MVVMCommand(cancelAndOkCommandAction, parameter => { return CancelCommandCanExecute; });
            okCommand = new MVVMCommand(cancelAndOkCommandAction, parameter => { return OkCommandCanExecute; });
        }
    }
}
