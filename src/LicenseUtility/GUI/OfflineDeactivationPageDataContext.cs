/*
 * Drives the offline deactivation page: the Generate step writes a deactivation request file into
 * a user-chosen folder through the Cryptlex or Flex manager, and for Flex licenses an Upload step
 * feeds the response file back to complete deactivation. Two pieces of state, the save path and
 * the upload success flag, decide which commands can run; their setters raise change notifications
 * and re-query the commands. Cancel and OK share one action that goes back in the navigator, but
 * only one of them is enabled at a time. The dialog result reports success once a request was
 * generated or an upload succeeded.
 */
using Welvidex.Protection.Managed;
using resourcesGui;
using System;
using System.Text;
using System.Windows;
using System.Windows.Input;
using UserControl = System.Windows.Controls.UserControl;

namespace LicenseUtility.GUI
{
    public class OfflineDeactivationPageDataContext : NavigatorPageDataContext
    {
        LicenseListItem license;
        /// <summary>
        /// Full path of the generated request file; non-null is what IsDeactivated reports, and it
        /// is reset to null when generation fails.
        /// </summary>
        string savePath;
        MVVMCommand generateCommand;
        MVVMCommand uploadCommand;
        bool isUploadSuccessful;
        MVVMCommand cancelCommand;
        MVVMCommand okCommand;

        public override string Title => NavigatorDataContext.Translator.Translate(TranslatableStringIds.OfflineDeactivation, "Offline Deactivation");

        /// <summary>
        /// Never null: true after a request path is kept or a Flex upload succeeded, false
        /// otherwise.
        /// </summary>
        public override bool? ClosingDialogResult => this.IsDeactivated || isUploadSuccessful;

        public LicenseListItem License
        {
            get => this.license;
            set
            {
                this.license = value;
                FirePropertyChanged(nameof(License));
            }
        }

        public bool IsDeactivated => this.savePath != null;

        public string SavePath
        {
            get => this.savePath;
            set
            {
                this.savePath = value;
                FirePropertyChanged(nameof(SavePath));
                FirePropertyChanged(nameof(IsDeactivated));

                // Generate, Cancel and OK depend on the save path, so each is re-queried; Upload
                // depends only on the upload flag and is left alone.
                this.generateCommand.OnCanExecuteChanged();
                this.cancelCommand.OnCanExecuteChanged();
                this.okCommand.OnCanExecuteChanged();
            }
        }

        public ICommand GenerateCommand => this.generateCommand;

        /// <summary>
        /// Generation runs at most once per successful attempt: a kept request path or a successful
        /// upload disables it.
        /// </summary>
        public bool GenerateCommandCanExecute => !this.IsDeactivated && !isUploadSuccessful;

        /// <summary>
        /// These two row heights show the upload step only for Flex licenses; for any other license
        /// both rows collapse to zero height.
        /// </summary>
        public GridLength OptionalUploadStepRowAutoHeight => this.license.IsFlex ? GridLength.Auto : new GridLength(0);

        public GridLength OptionalUploadStepRowOneStarHeight => this.license.IsFlex ? new GridLength(1, GridUnitType.Star) : new GridLength(0);

        public ICommand UploadCommand => this.uploadCommand;

        /// <summary>
        /// Upload does not require a generated request first; it is only disabled after a
        /// successful upload.
        /// </summary>
        public bool UploadCommandCanExecute => !isUploadSuccessful;

        public bool IsUploadSuccessful
        {
            get
            {
                return this.isUploadSuccessful;
            }
            set
            {
                this.isUploadSuccessful = value;
                FirePropertyChanged(nameof(IsUploadSuccessful));
                // A successful upload changes the state read by all four can-execute checks, so
                // all four are re-queried.
                this.generateCommand.OnCanExecuteChanged();
                this.uploadCommand.OnCanExecuteChanged();
                this.cancelCommand.OnCanExecuteChanged();
                this.okCommand.OnCanExecuteChanged();
            }
        }

        public string StrActivationKey => NavigatorDataContext.Translator.Translate(TranslatableStringIds.ActivationKey, "Activation Key");

        public string StrSaveLocation => NavigatorDataContext.Translator.Translate(TranslatableStringIds.SaveLocation, "Save Location");

        public string StrSerialNumber => NavigatorDataContext.Translator.Translate(TranslatableStringIds.SerialNumber, "Serial Number");

        public string StrWarning => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Warning, "Warning");

        public string StrError => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Error, "Error");

        public string StrGetRequestDeactivate => NavigatorDataContext.Translator.Translate(TranslatableStringIds.GetRequestFileDeactivate, "Get Request File and Deactivate");

        public string StrGenerateOfflineDeactivationRequest => NavigatorDataContext.Translator.Translate(TranslatableStringIds.GenerateOfflineDeactivationRequest, "Generate Offline Deactivation Request");

        public string StrDownloadYourResponseFile => NavigatorDataContext.Translator.Translate(TranslatableStringIds.DownloadYourResponseFile, "Download Your Response File");

        public string StrGenerate => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Generate, "Generate");

        public string StrUpload => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Upload, "Upload");

        public string StrResult => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Result, "Result");

        public string StrReturnHereUpload => NavigatorDataContext.Translator.Translate(TranslatableStringIds.ReturnHereUpload, "Return Here and Upload Response File");

        public string StrTransferDeactivationRequestFile => NavigatorDataContext.Translator.Translate(TranslatableStringIds.TransferDeactivationRequestFile, "Transfer your deactivation request file to a device with internet connection and send it to");

        public string StrOfflineDeactivationNoteAnotherMachine => NavigatorDataContext.Translator.Translate(TranslatableStringIds.OfflineDeactivationNoteAnotherMachine, "Note that you will not be able to activate the license on another machine after deactivation if the request file is not sent to the specified email address.");

        public string StrDeactivationFailed => NavigatorDataContext.Translator.Translate(TranslatableStringIds.DeactivationFailed, "Deactivation failed!");

        public string StrPleaseBeSureXmlReceivedAsAnswer => NavigatorDataContext.Translator.Translate(TranslatableStringIds.PleaseBeSureXmlReceivedAsAnswer, "Please be sure that the xml file is the one received from WELVIDEX as answer to your offline license request.");

        public string StrOfflineDeactivationGenerateWarning => NavigatorDataContext.Translator.Translate(TranslatableStringIds.OfflineDeactivationGenerateWarning, "Generating an offline deactivation request will remove the license from this computer. Once you accept, this process is irreversible.");

        public string StrOfflineDeactivationGenerateContinue => NavigatorDataContext.Translator.Translate(TranslatableStringIds.OfflineDeactivationGenerateContinue, "Do you want to continue with deactivating the license?");

        public string StrInputOfflineResponseFileDeactivate => NavigatorDataContext.Translator.Translate(TranslatableStringIds.InputOfflineResponseFileDeactivate, "Input the offline response file (from the previous step) in order to deactivate the product.");

        public string StrProceedWithDeactivation => NavigatorDataContext.Translator.Translate(TranslatableStringIds.ProceedWithDeactivation, "Proceed with deactivation only after you received the email with the activation response file from");

        public string StrTypicallyHappensWithinMinutes => NavigatorDataContext.Translator.Translate(TranslatableStringIds.TypicallyHappensWithinMinutes, "Typically, this happens within several minutes.");

        public ICommand CancelCommand => this.cancelCommand;

        /// <summary>
        /// Cancel is available only while nothing has happened yet: no request path and no
        /// successful upload.
        /// </summary>
        public bool CancelCommandCanExecute => this.savePath == null && !isUploadSuccessful;

        public ICommand OkCommand => this.okCommand;

        /// <summary>
        /// OK is the exact complement of Cancel; for example, once a request path is set Cancel
        /// turns false and OK turns true.
        /// </summary>
        public bool OkCommandCanExecute => !CancelCommandCanExecute;

        public OfflineDeactivationPageDataContext(NavigatorDataContext navigatorDataContext, UserControl parentControl, LicenseListItem license) :
            base(navigatorDataContext, parentControl)
        {
            this.license = license;

            this.generateCommand = new MVVMCommand(ExecuteGenerateCommand, delegate (object parameter)
            {
                return this.GenerateCommandCanExecute;
            });
            this.uploadCommand = new MVVMCommand(ExecuteUploadCommand, delegate (object parameter)
            {
                return this.UploadCommandCanExecute;
            });

            // One action serves both Cancel and OK, since both just leave the page; they differ
            // only in when they are enabled.
            Action<object> executeCancelCommand = delegate (object parameter)
            {
                this.NavigatorDataContext.GoBack();
            };

            this.cancelCommand = new MVVMCommand(executeCancelCommand, delegate (object parameter)
            {
                return this.CancelCommandCanExecute;
            });
            this.okCommand = new MVVMCommand(executeCancelCommand, delegate (object parameter)
            {
                return this.OkCommandCanExecute;
            });
        }

        /// <summary>
        /// Confirms (for non-Flex licenses), asks for a folder, records the target path, then asks
        /// the first manager that accepts the key to write the request file; on failure it reverts
        /// the path.
        /// </summary>
        void ExecuteGenerateCommand(object commandParameter)
        {
            // Only non-Flex licenses get the irreversible-removal warning; any answer other than
            // Yes stops before a folder is chosen.
            if (!this.license.IsFlex)
            {
                StringBuilder messageBuilder = new StringBuilder(StrOfflineDeactivationGenerateWarning);
                messageBuilder.Append(Environment.NewLine);
                messageBuilder.Append(Environment.NewLine);
                messageBuilder.Append(StrOfflineDeactivationGenerateContinue);

                MessageBoxResult dialogResult = MessageBox.Show(messageBuilder.ToString(), StrWarning, MessageBoxButton.YesNo, MessageBoxImage.Warning);

                if (dialogResult != MessageBoxResult.Yes)
                {
                    return;
                }
            }

            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            System.Windows.Forms.DialogResult result = folderBrowserDialog.ShowDialog();

            // A cancelled dialog or blank selection leaves state untouched, so Generate stays
            // enabled.
            if (result != System.Windows.Forms.DialogResult.OK || string.IsNullOrWhiteSpace(folderBrowserDialog.SelectedPath))
            {
                return;
            }

            // The path is set before the manager runs, so Generate and Cancel are disabled and OK
            // enabled right away; a chosen folder "D:\out" yields
            // "D:\out\RequestFileDeactivation.xml".
            this.SavePath = folderBrowserDialog.SelectedPath + System.IO.Path.DirectorySeparatorChar + "RequestFileDeactivation.xml";

            CryptlexLicenseUtilityManagerCs cryptlexLicenseUtilityManager = this.NavigatorDataContext.GetService<CryptlexLicenseUtilityManagerCs>();
            FlexLicenseUtilityManagerCs flexLicenseUtilityManager = this.NavigatorDataContext.GetService<FlexLicenseUtilityManagerCs>();
            bool generated = false;
            string error = string.Empty;

            // Cryptlex is checked first, so a key accepted by both managers goes to Cryptlex; if
            // neither accepts it, generated stays false with an empty error.
            if (cryptlexLicenseUtilityManager.CheckKey(this.License.ActivationKey))
            {
                // Only the Cryptlex request also carries the product id.
                generated = cryptlexLicenseUtilityManager.GenerateRequestFileForOfflineDeactivation(this.License.ActivationKey, this.License.SerialNumber, this.SavePath, this.License.ProductId, ref error);
            }
            else if (flexLicenseUtilityManager.CheckKey(this.License.ActivationKey))
            {
                generated = flexLicenseUtilityManager.GenerateRequestFileForOfflineDeactivation(this.License.ActivationKey, this.License.SerialNumber, this.SavePath, ref error);
            }

            // On failure a message appears only when the manager gave non-blank error text;
            // resetting SavePath re-enables Generate and Cancel and disables OK.
            if (!generated)
            {
                if (!string.IsNullOrWhiteSpace(error))
                {
                    MessageBox.Show(error, StrError, MessageBoxButton.OK, MessageBoxImage.Error);
                }
             
                this.SavePath = null;
            }
        }

        /// <summary>
        /// Completes a Flex deactivation from a response file chosen by the user; non-Flex licenses
        /// return at once, matching the collapsed upload rows.
        /// </summary>
        void ExecuteUploadCommand(object commandParameter)
        {
            if (!this.license.IsFlex)
            {
                return;
            }

            System.Windows.Forms.OpenFileDialog uploadFileDialog = new System.Windows.Forms.OpenFileDialog { DefaultExt = ".xml", Filter = "(.xml)|*.xml" };
            System.Windows.Forms.DialogResult result = uploadFileDialog.ShowDialog();
            string path = uploadFileDialog.FileName;

            // Cancelling the file dialog or an empty file name leaves the upload state unchanged.
            if (result != System.Windows.Forms.DialogResult.OK || string.IsNullOrWhiteSpace(path))
            {
                return;
            }

            FlexLicenseUtilityManagerCs flexLicenseUtilityManager = this.NavigatorDataContext.GetService<FlexLicenseUtilityManagerCs>();
            string error = null;

            // Assigning through the property re-queries every command, so success disables
            // Generate, Upload and Cancel and enables OK.
            this.IsUploadSuccessful = flexLicenseUtilityManager.DeactivateOffline(path, ref error);

            if (!this.IsUploadSuccessful)
            {
                // Surrounding newlines are stripped so the manager's text sits between the failure
                // headline and the hint without blank gaps.
                error = error.Trim('\n');
                MessageBox.Show(StrDeactivationFailed + Environment.NewLine +
                                error + Environment.NewLine + Environment.NewLine +
                                StrPleaseBeSureXmlReceivedAsAnswer, 
                                StrResult, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
