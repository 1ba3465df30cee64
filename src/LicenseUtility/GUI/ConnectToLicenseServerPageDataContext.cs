/*
 * View model for the page that registers a floating license server. Server and Port come from
 * two-way bindings, and their setters re-evaluate whether ConnectCommand is enabled. When the
 * command runs, it checks that the server is an IP literal and the port is a number in the 0 to
 * 65535 range. It then passes both to the last registered license manager service and reports the
 * outcome in a message box.
 */
namespace LicenseUtility.GUI
{
    using Welvidex.Protection.Managed;
    using resourcesGui;
    using System.Linq;
    using System.Net;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public class ConnectToLicenseServerPageDataContext : NavigatorPageDataContext
    {
        /// <summary>
        /// Both start as null, so ConnectCommand is disabled until the user has typed something in
        /// each field.
        /// </summary>
        private string server = null;
        private string port = null;
        private bool overwrite = false;
        private MVVMCommand connectCommand;


        #region [ > Properties < ]
        public override string Title => NavigatorDataContext.Translator.Translate(TranslatableStringIds.ConnectToLicenseServer, "Connect to license server");  
        public override bool IsFullBanner => true;

        public string Server
        {
            get => server;
            set
            {
                server = value;
                this.FirePropertyChanged("Server");
                // Signals the bound button to ask CanExecute again, so it becomes enabled as soon
                // as both fields are non-empty.
                connectCommand.OnCanExecuteChanged();
            }
        }

        public string Port 
        {
            get => port;
            set
            {
                port = value;
                this.FirePropertyChanged("Port");
                connectCommand.OnCanExecuteChanged();
            }
        }

        public bool Overwrite
        {
            get => overwrite;
            set
            {
                overwrite = value;
                // Overwrite has no effect on CanExecute, so it does not raise OnCanExecuteChanged.
                this.FirePropertyChanged("Overwrite");
            }
        }

        public string StrServer => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Server, "Server");
        public string StrPort => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Port, "Port");
        public string StrOverwrite => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Overwrite, "Overwrite");
        public string StrConnectionDone => NavigatorDataContext.Translator.Translate(TranslatableStringIds.ConnectionDone, "Connected to license server!");
        public string StrConnectionFailed => NavigatorDataContext.Translator.Translate(TranslatableStringIds.ServerConnectionFailed, "Connection failed!");
        public string StrResult => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Result, "Result");
        public string StrInvalidIp => NavigatorDataContext.Translator.Translate(TranslatableStringIds.InvalidIp, "Invalid IP address");
        public string StrInvalidPort => NavigatorDataContext.Translator.Translate(TranslatableStringIds.InvalidPort, "Invalid Port number");
        public string StrInvalidIpAndPort => NavigatorDataContext.Translator.Translate(TranslatableStringIds.InvalidIpAndPort, "Invalid IP address and Port number");
        public string StrIpWarningTitle => NavigatorDataContext.Translator.Translate(TranslatableStringIds.Warning, "Warning");
        public ICommand ConnectCommand => connectCommand;
        public ICommand CancelCommand => new MVVMCommand((parameter) => NavigatorDataContext.GoBack());

        /// <summary>
        /// Only checks for non-empty text; format and range are checked when the command runs.
        /// </summary>
        public bool ConnectCommandCanExecute => !string.IsNullOrEmpty(server) && !string.IsNullOrEmpty(port);

        #endregion

        #region [ > Constructor < ]
        public ConnectToLicenseServerPageDataContext(NavigatorDataContext navigatorDataContext, UserControl parentControl) : base(navigatorDataContext, parentControl)
        {
            connectCommand = new MVVMCommand(
                (parameter) =>
                {
                    // Repeats the CanExecute test because Execute can be called directly, without
                    // going through the button.
                    if (!this.ConnectCommandCanExecute)
                    {
                        return;
                    }

                    var title = this.StrResult;
                    // Requires at least one LicenseUtilityManagerCs service, and the last one must
                    // be the floating-server subtype. Last throws when there are none, and the
                    // cast throws when the last one is another type.
                    var floatingManagerCs = (FlexLicenseUtilityManagerCs)this.NavigatorDataContext.GetServices<LicenseUtilityManagerCs>().Last();
                    if (this.IsValidIp() && this.IsValidPortNumber())
                    {
                        // The port is passed as the original text; it was only parsed for
                        // validation.
                        if (floatingManagerCs.RegisterFloatingServer(this.Server, this.port, this.overwrite))
                        {
                            MessageBox.Show(StrConnectionDone, title, MessageBoxButton.OK, MessageBoxImage.Information);
                            // Closes the page only on success; after a failure the user stays on
                            // the page to try again.
                            this.NavigatorDataContext.GoBack();
                        }
                        else
                        {
                            MessageBox.Show(StrConnectionFailed, title, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    else
                    {
                        // Validation problems use the Warning title and icon, unlike the Result
                        // title used for connection outcomes.
                        title = StrIpWarningTitle;
                        if (!this.IsValidIp() && !this.IsValidPortNumber())
                            MessageBox.Show(StrInvalidIpAndPort, title, MessageBoxButton.OK, MessageBoxImage.Warning);
                        else if (!this.IsValidIp())
                            MessageBox.Show(StrInvalidIp, title, MessageBoxButton.OK, MessageBoxImage.Warning);
                        else
                            MessageBox.Show(StrInvalidPort, title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                },
                (parameter) => this.ConnectCommandCanExecute);
        }
        #endregion

        #region [ > Methods < ]
        public bool IsValidIp()
        {
            return IPAddress.TryParse(this.Server, out _);
        }

        public bool IsValidPortNumber()
        {
            // Both limits are inclusive: "0" and "65535" pass, while "65536" and "-1" fail. Text
            // that is not a number fails the parse.
            return int.TryParse(Port, out var result) && result >= 0 && result <= 65535;
        }
        #endregion
    }
}
