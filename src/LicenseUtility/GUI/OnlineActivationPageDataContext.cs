/*
 * Backs the online activation page: the user enters a serial number and activation key, and the
 * activate command tries the registered license managers until one recognizes the key, then
 * activates online through it. Success shows a message and goes back; a failed Cryptlex activation
 * with the server unreachable offers to switch to offline activation with the same key and serial.
 * Other failures show the manager's error, or an invalid-key message when no manager recognized
 * the key. Activate is enabled only when both fields are non-empty, and their setters trim input
 * and re-query the command.
 */
using Welvidex.Protection.Managed;
using resourcesGui;
using resourcesGui.WelvidexLicenseWizard;
using System;
using System.Windows;
using System.Windows.Input;
using UserControl = System.Windows.Controls.UserControl;


namespace LicenseUtility.GUI
{
    public class OnlineActivationPageDataContext : NavigatorPageDataContext
    {
        string serialNumber;
        string activationKey;
        MVVMCommand activateCommand;

        public override string Title => NavigatorDataContext.Translator.Translate(TranslatableStringIds.OnlineActivation, "Online Activation");

        public override bool IsFullBanner => true;
        
        public string SerialNumber
        {
            get => this.serialNumber;
            set
            {
                // Stored trimmed, so whitespace-only input such as "  " becomes "" and keeps
                // Activate disabled.
                this.serialNumber = value.Trim();
                FirePropertyChanged(nameof(SerialNumber));
                this.activateCommand.OnCanExecuteChanged();
            }
        }

        public string ActivationKey
        {
            get => this.activationKey;
            set
            {
                this.activationKey = value.Trim();
                FirePropertyChanged(nameof(ActivationKey));
                this.activateCommand.OnCanExecuteChanged();
            }
        }

        public string StrActivationKey => NavigatorDataContext.Translator.Translate(TranslatableStringIds.ActivationKey, "Activation Key");

        public string StrSerialNumber => NavigatorDataContext.Translator.Translate(TranslatableStringIds.SerialNumber, "Serial Number");

        public string StrActivationDone => NavigatorDataContext.Translator.Translate(TranslatableStringIds.ActivationDone, "Activation done!");

        public string StrActivationFailed => NavigatorDataContext.Translator.Translate(TranslatableStringIds.ActivationFailed, "Activation failed!");

        public string StrResult => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Result, "Result");

        public string StrNetworkError => NavigatorDataContext.Translator.Translate(TranslatableStringIds.NetworkError, "Failed to connect to the server due to network error.");

        public string StrWannaTryOffline => NavigatorDataContext.Translator.Translate(TranslatableStringIds.WannaTryOffline, "Do you want to activate offline?");

        public ICommand ActivateCommand => this.activateCommand;

        /// <summary>
        /// A new command is built on each read and has no can-execute check of its own; it just
        /// goes back.
        /// </summary>
        public ICommand CancelCommand => new MVVMCommand(
            delegate (object parameter)
            {
                this.NavigatorDataContext.GoBack();
            });

        public bool ActivateCommandCanExecute => !string.IsNullOrEmpty(this.serialNumber) && !string.IsNullOrEmpty(this.activationKey);

        public OnlineActivationPageDataContext(NavigatorDataContext navigatorDataContext, UserControl parentControl) :
            base(navigatorDataContext, parentControl)
        {
            // The fields are filled by reference instead of through the setters, which would call
            // activateCommand before it exists.
            InitLastKeyAndSerial(ref this.activationKey, ref this.serialNumber);

            this.activateCommand = new MVVMCommand(
                delegate (object parameter)
            {
                // Repeats the can-execute check so a direct Execute with an empty field does
                // nothing.
                if (!ActivateCommandCanExecute)
                {
                    return;
                }

                string title = StrResult;
                string error = null;
                bool activateDone = false;
                // Stays CrazyKey when no manager accepts the key, which later selects the
                // invalid-key message.
                ActivationKeyType keyType = ActivationKeyType.CrazyKey;

                // The order of registered services decides which manager wins if several accept
                // the key; the loop stops at the first match.
                foreach (LicenseUtilityManagerCs LicenseUtility
                    in this.NavigatorDataContext.GetServices<LicenseUtilityManagerCs>())
                {
                    if (LicenseUtility.CheckKey(this.activationKey))
                    {
                        activateDone = LicenseUtility.ActivateOnline(ActivationKey, SerialNumber, ref error);

                        // Any accepting manager that is not the Cryptlex one is recorded as
                        // FlexKey.
                        keyType = LicenseUtility is CryptlexLicenseUtilityManagerCs
                            ? ActivationKeyType.CryptlexKey
                            : ActivationKeyType.FlexKey;

                        break;
                    }
                }

                if (activateDone)
                {
                    MessageBox.Show(StrActivationDone, title, MessageBoxButton.OK, MessageBoxImage.Information);
                    this.NavigatorDataContext.GoBack();
                }
                else
                {
                    // Only Cryptlex failures get the server reachability check and the offer to
                    // switch to offline activation.
                    if (keyType == ActivationKeyType.CryptlexKey &&
                        CryptlexLicenseUtilityManagerCs.GetCryptlexServerState(true) == CryptlexServerStateCs.Unreachable)
                    {
                        if (MessageBox.Show(
                                StrActivationFailed + Environment.NewLine + StrNetworkError + Environment.NewLine + StrWannaTryOffline,
                                title, MessageBoxButton.OKCancel, MessageBoxImage.Error) == MessageBoxResult.OK)
                        {
                            // Leaves this page, then opens an offline activation navigator from
                            // the current home page with the same key and serial; if there is no
                            // current home page, the null-conditional chain does nothing.
                            this.NavigatorDataContext.GoBack();
                            (HomePageControl.Current?.DataContext as HomePageDataContext)?
                                .NavigatorDataContext?
                                .ShowChildNavigator(new OfflineActivationPageGenerator(
                                    activationKey, serialNumber), out NavigatorWindow _);
                        }
                    }
                    else
                    {
                        // With no recognizing manager the error is replaced by a translated
                        // invalid-key text; otherwise the manager's own error is shown.
                        if (keyType == ActivationKeyType.CrazyKey)
                        {
                            error = this.NavigatorDataContext.Translator.Translate(TranslatableStringIds.InvalidLicenseKey, "Invalid license key");
                        }

                        MessageBox.Show(StrActivationFailed + Environment.NewLine + error, title, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                }, delegate (object parameter)
                {
                    return this.ActivateCommandCanExecute;
                });
        }
    }
}
