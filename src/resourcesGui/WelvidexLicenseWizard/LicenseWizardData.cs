/*
 * Holds the state and commands behind a modal license wizard and moves the user from one window to
 * the next. The constructor reads the trial length, the warning threshold, the remaining days and
 * the last key and serial from an ILicenseWrapperManager, and Start uses those values to pick the
 * first window. Every window is built with this same object, and InitCommands creates the commands
 * that suit the type of currentWindow. Next, Back, Cancel, Finish and the Launch methods close the
 * current window and open the next one with ShowDialog, so each step runs nested inside the call
 * of the step before it. Activation, trials, server registration and offline request or response
 * files all go through the manager, with outcomes shown in ActivationResultWindow.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media.Imaging;

namespace resourcesGui.WelvidexLicenseWizard
{
	/// <summary>
	/// One instance serves a whole wizard session. Setters raise change notifications for every
	/// derived property that depends on the value they store.
	/// </summary>
	public class LicenseWizardData : DataContextBase
	{
		#region Attributes and properties

		/// <summary>
		/// Empty while no window is attached, so bindings never receive null.
		/// </summary>
		public string Title { get => currentWindow?.GetTitle() ?? string.Empty; }

		private string applicationName = string.Empty;
		public string ApplicationName
		{
			get => applicationName;
			set
			{
				applicationName = value;
				FirePropertyChanged(nameof(ApplicationName));
			}
		}

		private string applicationVersion = string.Empty;
		public string ApplicationVersion
		{
			get => applicationVersion;
			set
			{
				applicationVersion = value;
				FirePropertyChanged(nameof(ApplicationVersion));
			}
		}

		/// <summary>
		/// Read only by InitCustomImage and kept exactly as the constructor received it.
		/// </summary>
		private string customImagePath;

		private System.Windows.Media.ImageSource customImage;
		/// <summary>
		/// Filled by InitCustomImage. The setter raises no change notification.
		/// </summary>
		public System.Windows.Media.ImageSource CustomImage { get => customImage; set => customImage = value; }

		private LicenseWizardBaseWindow currentWindow;
		/// <summary>
		/// The window shown now. Next, Back, Cancel and the Launch methods close and replace it,
		/// and InitCommands and several Str properties read its type.
		/// </summary>
		public LicenseWizardBaseWindow CurrentWindow { get => currentWindow; set => currentWindow = value; }

		/// <summary>
		/// Stays in effect only while no manager exists. Otherwise the constructor replaces
		/// trialDuration with the manager's GetTrialDuration.
		/// </summary>
		private const int defaultTrialDuration = 15;
		private int trialDuration = defaultTrialDuration;

		/// <summary>
		/// Days left on the license, negative once the trial has ended (see EndOfTrial). The setter
		/// notifies every property computed from it, so the bound texts refresh together.
		/// </summary>
		private int remainingDays;
		public int RemainingDays
		{
			get => remainingDays;
			set
			{
				remainingDays = value;
				FirePropertiesChanged(nameof(RemainingDays), nameof(CloseToExpiration), nameof(CloseToEvaluationEnd),
					nameof(StrInfoAboutRemainingTime), nameof(StrContactWelvidex), nameof(StartsWithCloseToExpirationWindow),
					nameof(HasLessThan5Days), nameof(EndOfTrial));
			}
		}

		/// <summary>
		/// Fixed by the constructor; nothing in this class changes it afterwards.
		/// </summary>
		private bool expired;
		public bool Expired { get => expired; }

		/// <summary>
		/// Warning threshold in days, replaced by the manager's GetCloseToExpirationDays. With 10,
		/// CloseToExpiration is true for 0 through 10 remaining days and false at -1 or 11.
		/// </summary>
		private int closeToExpirationDays = 10;
		public bool CloseToExpiration { get => !Expired && remainingDays <= closeToExpirationDays && remainingDays >= 0; }

		private bool currentlyUnderTrialOrEvaluation;
		/// <summary>
		/// True only for trial or evaluation licenses that fall inside the warning band.
		/// </summary>
		public bool CloseToEvaluationEnd { get => CloseToExpiration && currentlyUnderTrialOrEvaluation; }
		public bool HasLessThan5Days { get => remainingDays < 5; }
		public bool EndOfTrial { get => remainingDays < 0; }
		/// <summary>
		/// Expired, near-expiry and any trial or evaluation license all start on
		/// CloseToExpirationWindow, unless StartsWithTrialActivatedWindow wins first in Start.
		/// </summary>
		public bool StartsWithCloseToExpirationWindow { get => Expired || CloseToExpiration || CurrentlyUnderTrialOrEvaluation; }
		/// <summary>
		/// Uses integer division. With trialDuration 15, half is 7, so the trial-activated window
		/// opens first at 8 or more days left.
		/// </summary>
		public bool StartsWithTrialActivatedWindow { get => currentlyUnderTrialOrEvaluation && remainingDays > trialDuration / 2; }

		private CloseToExpirationAction closeToExpirationAction;
		public CloseToExpirationAction CloseToExpirationAction
		{
			get => closeToExpirationAction;
			set
			{
				closeToExpirationAction = value;
				FirePropertiesChanged(nameof(CloseToExpirationAction));
			}
		}

		public bool CurrentlyUnderTrialOrEvaluation { get => currentlyUnderTrialOrEvaluation; }

		/// <summary>
		/// False when there is no manager.
		/// </summary>
		public bool IsTrialAllowed { get => licenseManager?.IsASRTrialAllowed() ?? false; }

		/// <summary>
		/// Having no manager counts as allowed. Otherwise network use is allowed only while the
		/// manager reports no LM license configured.
		/// </summary>
		public bool IsNetworkAllowed { get => licenseManager == null || !licenseManager.IsLMLicenseConfigured(); }

		private string activationKey = string.Empty;
		public string ActivationKey
		{
			get => activationKey;
			set
			{
				// The key is trimmed before the flex check, so whitespace pasted along with it
				// does not affect hasFlexKey. UsingFlex is notified because it depends on
				// hasFlexKey.
				activationKey = value.Trim();
				hasFlexKey = licenseManager?.CheckFlexActivationKey(activationKey) ?? false;
				FirePropertiesChanged(nameof(ActivationKey), nameof(UsingFlex));
			}
		}

		private string serialNumber = string.Empty;
		public string SerialNumber
		{
			get => serialNumber;
			set
			{
				serialNumber = value.Trim();
				FirePropertyChanged(nameof(SerialNumber));
			}
		}

		private string serverName = string.Empty;
		public string ServerName
		{
			get => serverName;
			set
			{
				serverName = value.Trim();
				FirePropertyChanged(nameof(ServerName));
			}
		}

		private string port = string.Empty;
		public string Port
		{
			get => port;
			set
			{
				port = value.Trim();
				FirePropertyChanged(nameof(Port));
			}
		}

		private bool overwriteServerSettings;
		public bool OverwriteServerSettings
		{
			get => overwriteServerSettings;
			set
			{
				overwriteServerSettings = value;
				FirePropertyChanged(nameof(OverwriteServerSettings));
			}
		}

		private LoginDataContext login;
		public LoginDataContext Login { get => login; }
		/// <summary>
		/// Requires a manager that is either already authenticated or holds a stored user. The user
		/// it finds is discarded.
		/// </summary>
		public bool IsSignInAllowed => licenseManager != null && (licenseManager.IsAuthenticated() || licenseManager.GetExistingUser(out var _));

		/// <summary>
		/// Arc flag for the progress ring. CalculateCurrentLoadingPoint clears it when half or
		/// fewer of the trial days remain.
		/// </summary>
		private bool isLoadingCircleLargeArc = true;

		public bool IsLoadingCircleLargeArc
		{
			get => isLoadingCircleLargeArc;
			set
			{
				isLoadingCircleLargeArc = value;
				FirePropertyChanged(nameof(IsLoadingCircleLargeArc));
			}
		}

		private LicenseType type;
		public LicenseType Type
		{
			get => type;
			set
			{
				type = value;
				// UsingFlex and Network are derived from type, so they are notified as well.
				FirePropertiesChanged(nameof(Type), nameof(UsingFlex), nameof(Network));
			}
		}

		public bool Network { get => type == LicenseType.Network; }

		private ActivationType activationType;
		public ActivationType ActivationType
		{
			get => activationType;
			set
			{
				activationType = value;
				FirePropertiesChanged(nameof(ActivationType), nameof(OfflineActivation));
			}
		}
		public bool OfflineActivation
		{
			get => activationType == ActivationType.Offline;
			set
			{
				// A bool view of ActivationType for bindings. The setter writes only when the mode
				// really changes, and that write also notifies OfflineActivation.
				ActivationType newActivationType = value ? ActivationType.Offline : ActivationType.Online;
				if (newActivationType != activationType)
					ActivationType = newActivationType;
			}
		}

		/// <summary>
		/// Read by Next after the bad-connection window closes, to decide between retrying,
		/// generating a request file, or giving up.
		/// </summary>
		private BadConnectionOptions badConnectionOption;
		public BadConnectionOptions BadConnectionOption
		{
			get => badConnectionOption;
			set
			{
				badConnectionOption = value;
				FirePropertyChanged(nameof(BadConnectionOption));
			}
		}

		/// <summary>
		/// Set when the save dialog in GenerateRequestForOfflineActivation returns OK, and passed
		/// to the manager as the request target.
		/// </summary>
		private string requestFilePath = string.Empty;
		public string RequestFilePath
		{
			get => requestFilePath;
			set
			{
				requestFilePath = value;
				FirePropertyChanged(nameof(RequestFilePath));
			}
		}

		private string responseFilePath = string.Empty;
		public string ResponseFilePath
		{
			get => responseFilePath;
			set
			{
				responseFilePath = value;
				// Clearing the date first lets the manager's validation refill it through the ref
				// argument; Next shows that date in the offline warning. A blank path skips
				// validation entirely.
				responseExpirationDate = string.Empty;
				hasFlexXmlResponse = !string.IsNullOrWhiteSpace(responseFilePath) && !licenseManager.ValidateCryptlexOfflineResponse(responseFilePath, ref responseExpirationDate);
				FirePropertyChanged(nameof(ResponseFilePath));
			}
		}
		/// <summary>
		/// Expiration text taken from the last response file. Next parses it with DateTime.TryParse
		/// before asking for confirmation.
		/// </summary>
		private string responseExpirationDate = string.Empty;

		private bool hasFlexKey;
		private bool hasFlexXmlResponse;
		/// <summary>
		/// &amp;&amp; binds tighter than ||. So Network, Evaluation and Trial always count, NotSet
		/// counts only when the current key passed CheckFlexActivationKey, and Standalone and
		/// NamedUser never count.
		/// </summary>
		public bool UsingFlex { get => type == LicenseType.Network || type == LicenseType.Evaluation || type == LicenseType.Trial || type == LicenseType.NotSet && hasFlexKey; }

		private bool activated;
		public bool Activated { get => activated; set { activated = value; FirePropertyChanged(nameof(Activated)); } }

		/// <summary>
		/// Chooses where Back leads after a failed result: true leads to RegisterServerWindow,
		/// false to LicenseActivationWindow. It starts true, a failed Activate or a successful
		/// server registration sets it false, and Back restores it to true.
		/// </summary>
		private bool failedRegisterServer = true;

		private RequiredGUIActionFromFlex requiredGUIActionFromFlex;

		public RequiredGUIActionFromFlex RequiredGUIActionFromFlex
		{
			get => requiredGUIActionFromFlex;
			set
			{
				requiredGUIActionFromFlex = value;
				// Publishes this instance through LastWizardData while a GUI action is pending,
				// and withdraws it once the action returns to None.
				lastWizardData = requiredGUIActionFromFlex == RequiredGUIActionFromFlex.None ? null : this;
				FirePropertyChanged(nameof(RequiredGUIActionFromFlex));
			}
		}

		private ILicenseWrapperManager licenseManager;

		public ILicenseWrapperManager LicenseWrapperManager { get => licenseManager; }

		/// <summary>
		/// Each command is built by InitCommands for the current window. It is null when that
		/// window does not offer the action, and the matching Has* property reports this.
		/// </summary>
		private MVVMCommand cancelCommand;
		private MVVMCommand nextCommand;
		private MVVMCommand backCommand;
		private MVVMCommand finishCommand;
		private MVVMCommand activateLicenseCommand;
		private MVVMCommand registerServerCommand;
		private MVVMCommand contactUsNowCommand;
		private MVVMCommand generateRequestCommand;
		private MVVMCommand loadResponseCommand;
		private MVVMCommand trialCommand;
		private MVVMCommand namedUserCommand;
		private MVVMCommand requestEvaluationLicenseCommand;

		public MVVMCommand CancelCommand { get => cancelCommand; }
		public MVVMCommand NextCommand { get => nextCommand; }
		public MVVMCommand BackCommand { get => backCommand; }
		public MVVMCommand FinishCommand { get => finishCommand; }

		public MVVMCommand TrialCommand { get => trialCommand; }
		public MVVMCommand NamedUserCommand { get => namedUserCommand; }

		public MVVMCommand RequestEvaluationLicenseCommand { get => requestEvaluationLicenseCommand; }
		public MVVMCommand ActivateLicenseCommand { get => activateLicenseCommand; }
		public MVVMCommand RegisterServerCommand { get => registerServerCommand; }
		public MVVMCommand ContactUsNowCommand { get => contactUsNowCommand; }

		public bool HasCancelCommand { get => cancelCommand != null; }
		public bool HasNextCommand { get => nextCommand != null; }
		public bool HasBackCommand { get => backCommand != null; }
		public bool HasFinishCommand { get => finishCommand != null; }

		public bool HasTrialCommand { get => trialCommand != null; }
		public bool HasNamedUserCommand { get => namedUserCommand != null; }

		private string activationErrorMessage;
		/// <summary>
		/// Never null for bindings. HasActivationError treats blank text as no error.
		/// </summary>
		public string ActivationErrorMessage { get => activationErrorMessage ?? string.Empty; }
		public bool HasActivationError { get => !string.IsNullOrWhiteSpace(activationErrorMessage); }

		private CryptlexActivationErrorIds activationErrorId;
		public CryptlexActivationErrorIds ActivationErrorId { get => activationErrorId; }
		public MVVMCommand GenerateRequestCommand { get => generateRequestCommand; }
		public MVVMCommand LoadResponseCommand { get => loadResponseCommand; }

		/// <summary>
		/// Read from the manager's token 16 each time it is requested.
		/// </summary>
		public string AdvanceInstallationLink { get => licenseManager.GetToken(16); }
		public string AdvantageLink { get => "https://advantage.welvidex.example"; }

		/// <summary>
		/// Created in the constructor with this instance. It is validated by Next and sent with
		/// evaluation requests.
		/// </summary>
		private UserInfoCs userInfo;
		public UserInfoCs UserInfo { get => userInfo; }

		/// <summary>
		/// Compared with the user's email by ValidateTrialCode through the manager.
		/// </summary>
		private string trialCode = string.Empty;
		public string TrialCode
		{
			get => trialCode;
			set
			{
				trialCode = value;
				FirePropertyChanged(nameof(TrialCode));
			}
		}

		/// <summary>
		/// Shared by all instances. It holds the instance whose RequiredGUIActionFromFlex is not
		/// None, or null, and only that property's setter changes it.
		/// </summary>
		private static LicenseWizardData lastWizardData;
		public static LicenseWizardData LastWizardData { get => lastWizardData; }

		private bool agreeWithTerms;
		public bool AgreeWithTerms
		{
			get => agreeWithTerms;
			set { agreeWithTerms = value; FirePropertyChanged(nameof(AgreeWithTerms)); }
		}
		#endregion
		#region String Properties

		/// <summary>
		/// Each Str property calls Translate on every read and passes its literal as the fallback.
		/// Placeholders in angle brackets are left untouched here.
		/// </summary>
		public string StrCancel { get => Translate(TranslatableStringIds.Cancel, "Cancel"); }
		public string StrNext
		{
			get
			{
				string result = string.Empty;
				// On EvaluationRequestWindow the button reads as trial activation for Trial and as
				// form submission for any other type. Every other window gets the generic Next
				// label.
				if (currentWindow is EvaluationRequestWindow)
				{
					if (type == LicenseType.Trial)
						result = Translate(TranslatableStringIds.ActivateTrial, "Continue");
					else
						result = Translate(TranslatableStringIds.SendForm, "Send Form");
				}
				else
					result = Translate(TranslatableStringIds.Next, "Next");
				return result;
			}
		}

		/// <summary>
		/// On an ActivationResultWindow that failed, the back button reads "Try again", matching
		/// the retry path in Back.
		/// </summary>
		public string StrBack { get => currentWindow is ActivationResultWindow && !Activated ? Translate(TranslatableStringIds.TryAgain, "Try again") : Translate(TranslatableStringIds.Previous, "Previous"); }

		public string StrLicenseInstallationCenter { get => Translate(TranslatableStringIds.LicenseInstallationCenter, "License installation center"); }
		public string StrAlreadyHaveKey { get => Translate(TranslatableStringIds.AlreadyHaveKey, "Already have an activation key?"); }

		public string StrActivateYourLicense { get => Translate(TranslatableStringIds.ActivateYourLicense, "Activate your license"); }

		public string StrConnectToLicenseServer { get => Translate(TranslatableStringIds.ConnectToLicenseServer, "Connect to your network license server"); }

		public string StrWantToInstallTrial { get => Translate(TranslatableStringIds.WantToInstallTrial, "Want to install your <SOFTWARE_NAME> trial?"); }

		/// <summary>
		/// {0} is filled with trialDuration after translation, so a translated text has to keep
		/// that placeholder.
		/// </summary>
		public string StrInstallTrialLicense { get => string.Format(Translate(TranslatableStringIds.InstallTrialLicense, "Install trial license ({0} days)"), trialDuration); }

		public string StrSignInWithWelvidexAccount { get => Translate(TranslatableStringIds.SignInWithWelvidexAccount, "Sign in with Welvidex Account"); }

		public string StrSignInWithWelvidexAccountTooltip { get => Translate(TranslatableStringIds.SignInWithWelvidexAccountTooltip, "Sign in to your Welvidex account by entering your unique username and password to access the licenses assigned to your Welvidex account by your adminstrator."); }

		public string StrFinish { get => Translate(TranslatableStringIds.Finish, "Finish"); }

		public string StrWelcomeToInstallationProcess { get => Translate(TranslatableStringIds.WelcomeToInstallationProcess, ""); }

		public string StrNodeLocked { get => Translate(TranslatableStringIds.NodeLockedActivation, ""); }

		public string StrNetwork { get => Translate(TranslatableStringIds.NetworkActivation, ""); }

		public string StrTrial { get => Translate(TranslatableStringIds.TrialActivation, ""); }

		public string StrProductName { get => Translate(TranslatableStringIds.ProductName, ""); }

		public string StrCompleteInformation { get => Translate(TranslatableStringIds.CompleteInformation, "Complete your information:"); }

		public string StrRequestEvaluation { get => Translate(TranslatableStringIds.RequestEvaluation, "I want to request a 30 days evaluation"); }

		public string StrNeedAssistance { get => Translate(TranslatableStringIds.NeedAssistence, ""); }

		public string StrContactReseller { get => Translate(TranslatableStringIds.ContactReseller, ""); }

		public string StrWannaLeave { get => Translate(TranslatableStringIds.WannaLeave, ""); }

		public string StrOnlineActivation { get => Translate(TranslatableStringIds.OnlineActivation, ""); }

		public string StrRegisterLicenseServer { get => Translate(TranslatableStringIds.RegisterLicenseServer, ""); }

		public string StrOfflineActivation { get => Translate(TranslatableStringIds.OfflineActivation, ""); }

		/// <summary>
		/// Joins two entries with a newline. The first entry reuses the NodeLockedActivation id.
		/// </summary>
		public string StrOnlineActivationDetails { get => Translate(TranslatableStringIds.NodeLockedActivation, "") + Environment.NewLine + Translate(TranslatableStringIds.IfYouHaveAquired, ""); }

		public string StrOfflineActivationDetails { get => Translate(TranslatableStringIds.OfflineActivationDetails, ""); }

		public string StrSerialNumber { get => Translate(TranslatableStringIds.SerialNumber, ""); }

		public string StrEmail { get => Translate(TranslatableStringIds.Email, ""); }

		public string StrPassword { get => Translate(TranslatableStringIds.Password, "Password"); }

		public string StrShowPassword { get => Translate(TranslatableStringIds.ShowPassword, "Show password"); }

		public string StrHidePassword { get => Translate(TranslatableStringIds.HidePassword, "Hide password"); }

		public string StrServerName { get => Translate(TranslatableStringIds.ServerName, ""); }

		public string StrPort { get => Translate(TranslatableStringIds.Port, ""); }

		public string StrOverwrite { get => Translate(TranslatableStringIds.OverwriteLicenseSettings, ""); }

		public string StrActivationKey { get => Translate(TranslatableStringIds.ActivationKey, ""); }

		public string StrConnectionFailed { get => Translate(TranslatableStringIds.ConnectionFailed, ""); }

		public string StrWannaTryOffline { get => Translate(TranslatableStringIds.StrWannaTryOffline, ""); }

		public string StrRetryConnection { get => Translate(TranslatableStringIds.RetryConnection, ""); }

		public string StrGenerateOfflineRequest { get => Translate(TranslatableStringIds.GenerateOfflineRequest, ""); }

		public string StrLicenseProperlyInstalled { get => Translate(TranslatableStringIds.LicenseProperlyInstalled, "Your license <ACTIVATED_PROD_NAME><ACTIVATED_PROD_VER> <SERIAL_NUMBER> has been properly installed.\n" +
			"<SOFTWARE_NAME> <SOFTWARE_VERSION> will start automatically if it is covered by the license you've just activated."); }

		public string StrWishYouGoodUse { get => Translate(TranslatableStringIds.WishYouGoodUse, ""); }

		/// <summary>
		/// Trial and evaluation licenses get the evaluation wording with &lt;REMAINING_DAYS&gt;;
		/// commercial licenses get the LicenseEndsSoon entry.
		/// </summary>
		public string StrLicenseEndsSoon { get => currentlyUnderTrialOrEvaluation ? Translate(TranslatableStringIds.EvaluationEndsSoon, "Your evaluation license will end in <REMAINING_DAYS> days.") : Translate(TranslatableStringIds.LicenseEndsSoon, ""); }

		public string StrLicenseExpired { get => Translate(currentlyUnderTrialOrEvaluation ? TranslatableStringIds.EvaluationExpired : TranslatableStringIds.LicenseExpired, ""); }

		public string StrWelcome { get => Translate(TranslatableStringIds.Welcome, ""); }

		public string StrHopeEvaluationIsPositive { get => Translate(TranslatableStringIds.HopeEvaluationIsPositive, "We hope your evaluation is positive. Please, take a look at the available documentation \r\n"
			+ "on the <COMPANY_NAME> website <WEB_LINK_COMPANY> \r\n"
			+ "or contact your reseller for more information."); }

		/// <summary>
		/// Four cases. An expired trial or evaluation gets the dealer invitation, an active
		/// commercial license gets the urgent contact text, and an expired commercial license or an
		/// active trial gets an empty string.
		/// </summary>
		public string StrContactWelvidex
		{
			get
			{
				if (Expired)
				{
					if (currentlyUnderTrialOrEvaluation)
						return Translate(TranslatableStringIds.InviteToContactDealer, "");
				}
				else
				{
					if (!currentlyUnderTrialOrEvaluation)
						return Translate(TranslatableStringIds.ContactWelvidexQuickly, "");
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// The choice follows Expired, which is fixed at construction; both candidates then follow
		/// currentlyUnderTrialOrEvaluation.
		/// </summary>
		public string StrInfoAboutRemainingTime { get => Expired ? StrLicenseExpired : StrLicenseEndsSoon; }

		public string StrActivate { get => Translate(TranslatableStringIds.WantToActivate, "I want to activate my license"); }

		public string StrRequestLicense { get => Translate(TranslatableStringIds.RequestLicense, ""); }

		public string StrLaunchSoftware { get => currentlyUnderTrialOrEvaluation ? Translate(TranslatableStringIds.ContinueEvaluation, "I want to continue evaluating <SOFTWARE_NAME>") : Translate(TranslatableStringIds.LaunchSoftware, ""); }

		public string StrLicenseActivationFailed { get => Translate(TranslatableStringIds.LicenseActivationFailed, "License activation failed."); }

		public string StrLicenseActivationFailedWithError
		{
			// LA_E_RELEASE_VERSION_NOT_ALLOWED means the activation itself went through, so the
			// heading says so instead of reporting a failure.
			get => ActivationErrorId == CryptlexActivationErrorIds.LA_E_RELEASE_VERSION_NOT_ALLOWED ?
				Translate(TranslatableStringIds.LicenseActivationSucceededBut, "License activation succeeded but the application cannot run:") :
				Translate(TranslatableStringIds.LicenseActivationFailedWithError, "License activation failed with the following error message:");
		}

		public string StrInstallTemporaryLicense { get => Translate(TranslatableStringIds.InstallTemporaryLicense, ""); }

		public string StrOfflineActivationWarning { get => Translate(TranslatableStringIds.OfflineActivationWarning, "Should you choose to activate this license offline, you won't be able to return it until this date:"); }

		public string StrDoYouWishToActivate { get => Translate(TranslatableStringIds.DoYouWishToActivate, "Do you wish to activate?"); }

		public string StrRegistrationForm { get => Translate(TranslatableStringIds.RegistrationForm, "Registration Form"); }

		public string StrPleaseFillAllRequiredFields { get => Translate(TranslatableStringIds.PleaseFillAllRequiredFields, "You still have unfilled required fields. You will have to fill them before proceeding."); }

		public string StrMustAgreeWithTerms { get => Translate(TranslatableStringIds.MustAgreeWithTerms, "You must agree to the terms and conditions to use this application"); }

		/// <summary>
		/// Same {0} rule as StrInstallTrialLicense: the day count comes from trialDuration.
		/// </summary>
		public string StrProceedWithActivateTrial { get => string.Format(Translate(TranslatableStringIds.ProceedWithActivateTrial, "Trial license can be installed only once and it lasts {0} days. Do you want to proceed?"), trialDuration); }

		public string StrTrialActivationFailed { get => Translate(TranslatableStringIds.TrialActivationFailed, "Trial activation failed with the following error:"); }

		public string StrLicenseServerNotDetected { get => Translate(TranslatableStringIds.LicenseServerNotDetected, ""); }

		public string StrServerAndPortRequired { get => Translate(TranslatableStringIds.ServerAndPortRequired, "Both the server name and port number are required to proceed"); }

		public string StrInvalidPort { get => Translate(TranslatableStringIds.InvalidPort, ""); }

		public string StrLicenseServer { get => Translate(TranslatableStringIds.RegisterLicenseServer, ""); }

		public string StrAgreeWithTerms { get => Translate(TranslatableStringIds.AgreeWithTerms, "I agree with WELVIDEX General Terms and Conditions"); }

		public string StrWelcomeTo { get => Translate(TranslatableStringIds.WelcomeTo, "Welcome to"); }

		public string StrExcitedToOffer { get => string.Format(Translate(TranslatableStringIds.ExcitedToOffer, "We're excited to offer you a {0} days free trial of <SOFTWARE_NAME>"), trialDuration); }

		public string StrAccessToFeatures { get => Translate(TranslatableStringIds.AccessToFeatures, "During your trial period, you'll have access to all our features and top-notch support from our teams."); }

		public string StrDiscover { get => Translate(TranslatableStringIds.Discover, "Discover how <SOFTWARE_NAME> can enhance your design process and bring your ideas to life."); }

		public string StrExcited { get => Translate(TranslatableStringIds.Excited, "We're excited to have you on board!"); }

		public string StrGreeting { get => Translate(TranslatableStringIds.Greeting, "The <SOFTWARE_NAME> team"); }

		public string StrNameOfProduct { get => Translate(TranslatableStringIds.NameOfProduct, "<SOFTWARE_NAME> "); }

		public string StrCompanyName { get => Translate(TranslatableStringIds.CompanyName, "<COMPANY_NAME> "); }

		/// <summary>
		/// Trial and evaluation sessions get the free-trial label; other sessions get a plain Run.
		/// </summary>
		public string StrRunFreeTrial { get => CurrentlyUnderTrialOrEvaluation ? Translate(TranslatableStringIds.RunFreeTrial, "Run free trial") : Translate(TranslatableStringIds.Run, "Run"); }

		public string StrDaysLeft { get => Translate(TranslatableStringIds.DaysLeft, ""); }

		public string StrWelcomeBackTo { get => Translate(TranslatableStringIds.WelcomeBackTo, "Welcome back to <SOFTWARE_NAME>"); }

		public string StrContactUsNow { get => Translate(TranslatableStringIds.ContactUsNow, "Contact us now"); }

		public string StrHaveAQuestion { get => Translate(TranslatableStringIds.HaveAQuestion, "Have a question?"); }

		public string StrExtendYourTrial { get => Translate(TranslatableStringIds.ExtendYourTrial, "Extend your free trial"); }

		public string StrVisit { get => Translate(TranslatableStringIds.Visit, "Visit"); }

		public string StrAdvanceInstallation { get => Translate(TranslatableStringIds.AdvanceInstallation, "Advance Installation"); }

		public string StrActivateLicenseTooltip { get => Translate(TranslatableStringIds.ActivateLicenseTooltip, "Activate your purchased Welvidex product by filling out the serial number and activation code."); }

		public string StrActivateLicenseConnectedToInternet { get => Translate(TranslatableStringIds.ActivateLicenseConnectedToInternet, "Please make sure that your computer is connected to the Internet for this operation. For Offline activation, please use the License Utility application."); }

		public string StrConnectToServerTooltip { get => Translate(TranslatableStringIds.ConnectToServerTooltip, "Connect to a server to use a license seat from the available license pool. This requires providing the name of the machine on which the License Server is installed and the port number."); }

		public string StrMakeSureYouAreHaveNetworkAccess { get => Translate(TranslatableStringIds.MakeSureYouAreHaveNetworkAccess, "Please make sure that your computer has network access."); }

		public string StrInstallTrialTooltip { get => Translate(TranslatableStringIds.InstallTrialTooltip, "Activate a free trial of the full application version by filling out the registration form."); }

		public string StrMakeSureYouAreConnected { get => Translate(TranslatableStringIds.MakeSureYouAreConnected, "Please make sure that your computer is connected to the Internet."); }

		public string StrSubmit { get => Translate(TranslatableStringIds.Submit, "Submit"); }

		public string StrRequestHasBeenSent { get => Translate(TranslatableStringIds.RequestHasBeenSent, "Thank you for your inquiry. Your request has been sent to our team and we will be in touch with you shortly."); }

		/// <summary>
		/// Negative days show as "0", and other values get a trailing space for the text that
		/// follows. For example, 7 gives "7 " and -2 gives "0".
		/// </summary>
		public string StrRemainingDays { get => EndOfTrial ? "0" : remainingDays.ToString() + " "; }

		/// <summary>
		/// Traced cases: 0 or less thanks the user, with trial or commercial wording. A trial with
		/// 5 or more days gets the halfway text. Every other positive case, such as 3 days on a
		/// trial or any positive count on a commercial license, gets the final-stretch text.
		/// </summary>
		public string StrFirstTrialWindowLine
		{
			get
			{
				if (RemainingDays <= 0)
				{
					if (CurrentlyUnderTrialOrEvaluation)
						return Translate(TranslatableStringIds.ThankYouForExploring, "Thank you for exploring <SOFTWARE_NAME> during your Free Trial!");
					else
						return Translate(TranslatableStringIds.ThankYouForExploringCommercial, "Thank you for exploring <SOFTWARE_NAME>!");
				}
				else if (CurrentlyUnderTrialOrEvaluation && (RemainingDays >= 5 || RemainingDays < 1))
					return Translate(TranslatableStringIds.HalfwayPoint, "Congratulations on reaching the halfway point of your Free Trial! We hope you've been enjoying your experience so far and uncovering the full potential of our powerful software.");
				else
					return Translate(TranslatableStringIds.FiveDaysRemaining, "With just <REMAINING_DAYS> days remaining, we encourage you to make the most of this final stretch!");
			}
		}

		/// <summary>
		/// Three bands: 0 or less, 1 to 4, and 5 and up. For example, 4 gives the last-minute
		/// assistance line and 5 gives the general support line.
		/// </summary>
		public string StrSecondTrialWindowLine
		{
			get
			{
				if (RemainingDays <= 0)
					return Translate(TranslatableStringIds.DonTMissOut, "Don't miss out on the opportunity to harness the full power of <SOFTWARE_NAME> and take your designs to new heights.");
				else if (RemainingDays < 5 && RemainingDays >= 1)
					return Translate(TranslatableStringIds.LastMinuteAssistance, "If you need any last-minute assistance or have any questions, our dedicated support team is available to provide guidance.");
				else
					return Translate(TranslatableStringIds.AnyQuestions, "If you have any questions or need assistance, our dedicated support team is just a click away.");
			}
		}

		public string StrForgotPassword { get => Translate(TranslatableStringIds.ForgotPassword, "Forgot your password?"); }
		#endregion

		#region Loading Circle properties
		/// <summary>
		/// Both points are written through their fields by CalculateCurrentLoadingPoint, without
		/// notification, before the window that draws the ring is created.
		/// </summary>
		private Point currentLoadingPoint = new Point(0, 0);

		public Point CurrentLoadingPoint
		{
			get => currentLoadingPoint;
			set
			{
				currentLoadingPoint = value;
				FirePropertyChanged(nameof(CurrentLoadingPoint));
			}
		}

		private Point startLoadingPoint = new Point(75.01, 0);

		public Point StartLoadingPoint
		{
			get => startLoadingPoint;
			set
			{
				startLoadingPoint = value;
				FirePropertyChanged(nameof(StartLoadingPoint));
			}
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Order matters here. The manager has to be stored before InitRemainingDays,
		/// InitLastKeyAndSerial and the Str lookups for the login labels, because each of them
		/// calls it. Without a manager the defaults stay (15 days, threshold 10, 0 remaining) and
		/// no key is restored.
		/// </summary>
		public LicenseWizardData(string applicationName, string applicationVersion, string customImagePath, ILicenseWrapperManager licenseManager, bool currentlyUnderTrialOrEvaluation, bool expired)
		{
			this.applicationName = applicationName;
			this.applicationVersion = applicationVersion;
			this.customImagePath = customImagePath;
			this.licenseManager = licenseManager;
			this.currentlyUnderTrialOrEvaluation = currentlyUnderTrialOrEvaluation;
			this.expired = expired;
			userInfo = new UserInfoCs(this);
			if (licenseManager != null)
			{
				trialDuration = licenseManager.GetTrialDuration();
				closeToExpirationDays = licenseManager.GetCloseToExpirationDays();
			}
			InitRemainingDays();
			InitLastKeyAndSerial();
			// The login labels are translated once at this point and do not follow later changes.
			login = new LoginDataContext(string.Empty, string.Empty, StrEmail, StrPassword, StrShowPassword, StrHidePassword);
		}
		#endregion

		#region Methods

		/// <summary>
		/// Name of the executing assembly, used to build the pack URI of the default banner.
		/// </summary>
		public static string AssemblyName => Assembly.GetExecutingAssembly()?.GetName()?.Name ?? string.Empty;

		/// <summary>
		/// Any failure while building the image from customImagePath, such as a malformed URI, is
		/// swallowed and the banner embedded in this assembly is used instead.
		/// </summary>
		public void InitCustomImage()
		{
			bool useDefault = true;
			if (!string.IsNullOrEmpty(customImagePath))
			{
				try
				{
					customImage = new BitmapImage(new Uri(customImagePath));
					useDefault = false;
				}
				catch { }
			}
			if (useDefault)
			{
				customImage = new BitmapImage(new Uri("pack://application:,,,/" + AssemblyName + ";component/WelvidexLicenseWizard/Images/BannerFull.png"));
			}
		}

		private void InitRemainingDays()
		{
			// Token 14 is parsed as an integer. If it is not numeric, or there is no manager,
			// RemainingDays stays 0 and its notifications are not raised.
			if (licenseManager != null && int.TryParse(licenseManager.GetToken(14), out int days))
				RemainingDays = days;
		}

		/// <summary>
		/// Example with trialDuration 15 and 5 days left: ratio 1/3 gives 120 degrees, the angle
		/// becomes -30 degrees, and the point lands at about (139.95, 112.5). Since 5 is at most 7,
		/// the large-arc flag is cleared. With 15 days left the point is (75, 0), the flag is kept,
		/// and both Y values move to 2.
		/// </summary>
		private void CalculateCurrentLoadingPoint()
		{
			double ellipseWidth = 150;
			Point center = new Point(75, 75);
			double circleCircumference = 3.141592653589793 * ellipseWidth;
			// Negative days clamp to 0, and a zero trialDuration gives ratio 0 instead of a
			// division by zero.
			double remainingDaysFiltered = Math.Max(remainingDays, 0);
			double remainingDaysRatio = trialDuration == 0 ? 0 : remainingDaysFiltered / trialDuration;
			double loadingUntilThat = circleCircumference * remainingDaysRatio;
			// The circumference cancels out, so degrees is simply the ratio times 360.
			double degrees = loadingUntilThat * 360 / circleCircumference;
			// Subtracting from 90 and using minus sine for Y, because screen Y grows downward,
			// puts 0 days at the top (75, 0) and sweeps clockwise. A quarter of the days lands at
			// the right edge (150, 75).
			double radians = (90 - degrees) * 3.141592653589793 / 180;
			double currentLoadingX = center.X + Math.Cos(radians) * ellipseWidth / 2;
			double currentLoadingY = center.Y - Math.Sin(radians) * ellipseWidth / 2;

			// trialDuration / 2 is integer division, so 15 splits at 7.
			if (remainingDaysFiltered <= trialDuration / 2)
				isLoadingCircleLargeArc = false;
			else
			{
				// Above half, both the arc start and the current point move down by 2.
				startLoadingPoint.Y = 2;
				currentLoadingY += 2;
			}

			currentLoadingPoint = new Point(currentLoadingX, currentLoadingY);
		}

		private void InitLastKeyAndSerial()
		{
			// The last key and serial are restored only when the manager returns them, the key
			// passes IsValidLastDeactivatedKey and the serial is non-empty. Going through the
			// setters trims both values and updates hasFlexKey.
			string lastActivationKey = null;
			string lastActivationSerial = null;
			if (licenseManager != null &&
				licenseManager.GetLastActivationKeyAndSerial(ref lastActivationKey, ref lastActivationSerial) &&
				licenseManager.IsValidLastDeactivatedKey(lastActivationKey) &&
				!string.IsNullOrEmpty(lastActivationSerial))
			{
				ActivationKey = lastActivationKey;
				SerialNumber = lastActivationSerial;
			}
		}

		public void InitCommands()
		{
			// Every command depends on the type of currentWindow, so this has to run after
			// CurrentWindow is set. Calling it again rebuilds every command for the new window.
			cancelCommand = (CurrentWindow is LicenseTypeWindow ||
				CurrentWindow is LicenseActivationWindow ||
				CurrentWindow is GenerateOfflineRequestWindow ||
				currentWindow is EvaluationRequestWindow ||
				currentWindow is RegisterServerWindow) ?
				new MVVMCommand((obj) => { Cancel(true); }) : null;

			nextCommand = (CurrentWindow is LicenseTypeWindow ||
				CurrentWindow is LicenseActivationWindow ||
				CurrentWindow is LicenseAuthenticationWindow ||
				CurrentWindow is GenerateOfflineRequestWindow ||
				currentWindow is EvaluationRequestWindow ||
				currentWindow is RegisterServerWindow) ?
				new MVVMCommand((obj) => { Next(); }) : null;

			backCommand = (CurrentWindow is LicenseActivationWindow ||
				CurrentWindow is LicenseAuthenticationWindow ||
				CurrentWindow is EvaluationRequestWindow ||
				CurrentWindow is RegisterServerWindow ||
				currentWindow is ActivationResultWindow && !Activated) ?
				new MVVMCommand((obj) => { Back(); }) : null;

			finishCommand = (CurrentWindow is ActivationResultWindow ||
				CurrentWindow is TrialActivatedWindow ||
				CurrentWindow is CloseToExpirationWindow) ?
				new MVVMCommand((obj) => { Finish(); }) : null;

			// Unlike the others, the offline request and response commands are created for every
			// window.
			generateRequestCommand = new MVVMCommand((obj) => { GenerateRequestForOfflineActivation(); });
			loadResponseCommand = new MVVMCommand((obj) => { LoadResponseForOfflineActivation(); });

			trialCommand = CurrentWindow is LicenseTypeWindow ? new MVVMCommand((obj) => { LaunchTrialForm(); }) : null;
			namedUserCommand = CurrentWindow is LicenseTypeWindow ? new MVVMCommand((obj) => { LaunchAuthentication(); }) : null;

			requestEvaluationLicenseCommand = CurrentWindow is CloseToExpirationWindow || CurrentWindow is TrialActivatedWindow ? new MVVMCommand((obj) => { RequestEvaluationLicense(); }) : null;
			// On CloseToExpirationWindow activation is offered only while nothing is activated
			// yet. Server registration is offered only on LicenseTypeWindow before activation.
			activateLicenseCommand = CurrentWindow is LicenseTypeWindow || (CurrentWindow is CloseToExpirationWindow && !Activated) ? new MVVMCommand((obj) => { LaunchLicenseActivation(); }) : null;
			registerServerCommand = CurrentWindow is LicenseTypeWindow && !Activated ? new MVVMCommand((obj) => { LaunchRegisterServer(); }) : null;
			contactUsNowCommand = CurrentWindow is CloseToExpirationWindow ? new MVVMCommand((obj) => { LaunchContactUsNow(); }) : null;

			FirePropertiesChanged(nameof(CancelCommand), nameof(NextCommand), nameof(BackCommand), nameof(FinishCommand),
				nameof(HasCancelCommand), nameof(HasNextCommand), nameof(HasBackCommand), nameof(HasFinishCommand),
				nameof(GenerateRequestCommand), nameof(LoadResponseCommand), nameof(TrialCommand), nameof(NamedUserCommand),
				nameof(ActivateLicenseCommand), nameof(RegisterServerCommand), nameof(HasTrialCommand), nameof(HasNamedUserCommand), nameof(RequestEvaluationLicenseCommand));
		}

		public string Translate(TranslatableStringIds stringId, string fallbackString = "")
		{
			// Passes the manager even when it is null; LicenseGUIManager decides what that means
			// for the lookup.
			return LicenseGUIManager.Translate(licenseManager, stringId, fallbackString);
		}

		public void Start()
		{
			// Priority order: more than half the trial left opens TrialActivatedWindow. Otherwise
			// expiry, the warning band or any trial or evaluation opens CloseToExpirationWindow,
			// and anything else starts at LicenseTypeWindow. ShowDialog blocks until that window
			// closes.
			if (StartsWithTrialActivatedWindow)
			{
				// The ring point has to be computed before the window is built.
				CalculateCurrentLoadingPoint();
				new TrialActivatedWindow(this).ShowDialog();
			}
			else if (StartsWithCloseToExpirationWindow)
			{
				CalculateCurrentLoadingPoint();
				new CloseToExpirationWindow(this).ShowDialog();
			}
			else
				new LicenseTypeWindow(this).ShowDialog();
		}
		private void Cancel(bool ask)
		{
			// Answering No keeps the wizard open with its pending action unchanged, and answering
			// Yes clears the pending action. Every path that reaches the close marks the session
			// as not activated.
			if (ask)
			{
				if (System.Windows.Forms.MessageBox.Show(StrWannaLeave, currentWindow.Title, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.No)
					return;
				RequiredGUIActionFromFlex = RequiredGUIActionFromFlex.None;
			}

			Activated = false;
			currentWindow?.Close();
		}

		private void Next()
		{
			// Any Next clears the pending action before dispatching on the type of the current
			// window.
			RequiredGUIActionFromFlex = RequiredGUIActionFromFlex.None;
			if (currentWindow is LicenseTypeWindow)
			{
				switch (type)
				{
					case LicenseType.Network: LaunchRegisterServer(); break;
					case LicenseType.Evaluation: LaunchRegistrationForm(); break;
					case LicenseType.Trial: LaunchTrialForm(); break;
					case LicenseType.NamedUser: LaunchAuthentication(); break;
					// Every type not listed above, NotSet included, falls through to standalone
					// activation.
					default: LaunchLicenseActivation(); break;
				}
			}
			else if (currentWindow is LicenseActivationWindow)
			{
				// The warning appears only for offline activation with a parseable expiry date
				// from the response file, formatted as dd-MMM-yyyy HH:mm. Answering No leaves the
				// user on the window.
				if (OfflineActivation && !string.IsNullOrWhiteSpace(responseExpirationDate) && DateTime.TryParse(responseExpirationDate, out DateTime date) &&
					System.Windows.Forms.MessageBox.Show(StrOfflineActivationWarning + Environment.NewLine + date.ToString("dd-MMM-yyyy HH:mm") + Environment.NewLine +
					StrDoYouWishToActivate, currentWindow.Title, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.No)
					return;
				// The window is closed before Activate so that the result window replaces it.
				currentWindow.Close();
				Activate();
			}
			else if (currentWindow is GenerateOfflineRequestWindow)
			{
				currentWindow.Close();
				// RetryConnection goes back through TryActivate. The offline option saves a
				// request file and marks the session not activated, and any other choice just
				// marks it not activated.
				switch (badConnectionOption)
				{
					case BadConnectionOptions.RetryConnection: TryActivate(); break;
					case BadConnectionOptions.GenerateOfflineRequest: GenerateRequestForOfflineActivation(); Activated = false; break;
					default: Activated = false; break;
				}
			}
			else if (currentWindow is EvaluationRequestWindow)
			{
				// A failed validation keeps the form open. InvalidatedAtLeastOnce is reset only
				// after the form passes.
				if (!userInfo.Validate())
				{
					System.Windows.Forms.MessageBox.Show(StrPleaseFillAllRequiredFields, StrRegistrationForm, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
				userInfo.InvalidatedAtLeastOnce = false;
				// Trial asks for confirmation before activating. Otherwise a trial is activated
				// silently when allowed and nothing is active yet, and a plain evaluation request
				// is sent when trials are not allowed. An already activated session with trials
				// allowed does nothing.
				if (type == LicenseType.Trial)
				{
					userInfo.IsTrial = true;
					ActivateTrial();
				}
				else if (!Activated && IsTrialAllowed)
					SilentActivateTrial();
				else if (!IsTrialAllowed)
					SendEvaluationRequest();
			}
			else if (currentWindow is RegisterServerWindow)
				RegisterFloatingServer();
			else if (currentWindow is LicenseAuthenticationWindow)
			{
				currentWindow.Close();
				Activate();
			}
		}

		private void Back()
		{
			// From any form window, Back returns to the start screen chosen by
			// StartsWithCloseToExpirationWindow.
			if (currentWindow is LicenseActivationWindow || currentWindow is EvaluationRequestWindow || currentWindow is RegisterServerWindow || currentWindow is LicenseAuthenticationWindow)
			{
				currentWindow.Close();
				currentWindow = StartsWithCloseToExpirationWindow ? new CloseToExpirationWindow(this) : new LicenseTypeWindow(this);
				currentWindow.ShowDialog();
			}
			else if (currentWindow is ActivationResultWindow && !Activated)
			{
				currentWindow.Close();
				// After a failed result, NamedUser returns to sign-in and the other types follow
				// failedRegisterServer. The flag is reset to true before the dialog opens.
				if (type == LicenseType.NamedUser)
					currentWindow = new LicenseAuthenticationWindow(this);
				else
					currentWindow = failedRegisterServer ? new RegisterServerWindow(this) : new LicenseActivationWindow(this);
				failedRegisterServer = true;
				currentWindow.ShowDialog();
			}
		}

		private void Finish()
		{
			// Clears the pending action so LastWizardData drops this session, then closes the
			// window.
			RequiredGUIActionFromFlex = RequiredGUIActionFromFlex.None;
			currentWindow?.Close();
		}

		public void TryActivate()
		{
			// Probes the server with GetCryptlexServerState(true). When it is unreachable and
			// online mode is chosen, the bad-connection window opens modally and Activate runs
			// only after it closes; otherwise the current window closes first.
			if (licenseManager != null && licenseManager.GetCryptlexServerState(true) == CryptlexServerStateCs.Unreachable && !OfflineActivation) // Server unreachable
			{
				currentWindow = new GenerateOfflineRequestWindow(this);
				currentWindow.ShowDialog();
			}
			else
				currentWindow.Close();

			Activate();
		}

		public bool Activate()
		{
			// The manager call depends on type and mode: NamedUser uses the login credentials,
			// offline uses the response file, and everything else uses key and serial online.
			// Without a manager Activated is false. The method returns only after the result
			// window closes.
			activationErrorMessage = null;
			activationErrorId = CryptlexActivationErrorIds.LA_OK;
			// The error id travels through an int because the manager's ref parameter is an int;
			// it is cast back only on failure.
			int errorId = (int)activationErrorId;
			if (type == LicenseType.NamedUser)
				Activated = licenseManager?.ActivateNamedUserLicense(login?.Username, login?.Password, ref activationErrorMessage, ref errorId) ?? false;
			else if (OfflineActivation)
				Activated = licenseManager?.ActivateLicenseOffline(responseFilePath, ref activationErrorMessage, ref errorId) ?? false;
			else
				Activated = licenseManager?.ActivateLicenseOnline(activationKey, serialNumber, ref activationErrorMessage, ref errorId) ?? false;
			if (!Activated)
			{
				// On failure the error id is kept, and a later Back is routed to
				// LicenseActivationWindow.
				failedRegisterServer = false;
				activationErrorId = (CryptlexActivationErrorIds)errorId;
			}
			// The error fields were written directly, so they are notified here, before the result
			// window reads them.
			FirePropertiesChanged(nameof(ActivationErrorMessage), nameof(HasActivationError), nameof(ActivationErrorId));
			currentWindow = new ActivationResultWindow(this);
			currentWindow.ShowDialog();
			return Activated;
		}

		private void RequestEvaluationLicense()
		{
			// The request is sent as a non-trial evaluation. Confirmation appears only when the
			// manager reports success, and the wizard finishes either way.
			userInfo.IsTrial = false;
			if (SendEvaluationRequest())
				System.Windows.Forms.MessageBox.Show(StrRequestHasBeenSent, currentWindow.GetTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
			Finish();
		}

		public void LaunchTrialForm()
		{
			Type = LicenseType.Trial;
			LaunchRegistrationForm();
		}

		public void LaunchRegistrationForm()
		{
			currentWindow?.Close();
			currentWindow = new EvaluationRequestWindow(this);
			currentWindow.ShowDialog();
		}

		public void LaunchRegisterServer()
		{
			Type = LicenseType.Network;
			currentWindow?.Close();
			currentWindow = new RegisterServerWindow(this);
			currentWindow.ShowDialog();
		}

		private void LaunchLicenseActivation()
		{
			Type = LicenseType.Standalone;
			currentWindow?.Close();
			currentWindow = new LicenseActivationWindow(this);
			currentWindow.ShowDialog();
		}

		public void LaunchAuthentication()
		{
			Type = LicenseType.NamedUser;
			currentWindow?.Close();
			currentWindow = new LicenseAuthenticationWindow(this);
			currentWindow.ShowDialog();
		}

		public void ActivateTrial(bool silent = false)
		{
			// Silent mode skips both the confirmation and the error box. The evaluation request is
			// sent before activation and its result is ignored.
			if (silent || System.Windows.Forms.MessageBox.Show(StrProceedWithActivateTrial, currentWindow.GetTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
			{
				SendEvaluationRequest();
				string errorMessage = null;
				Activated = (bool)licenseManager?.ActivateASRTrial(ref errorMessage);
				// Only a visible failure that comes with a message returns and leaves the form
				// open. Every other outcome, including a silent failure, continues to
				// TrialActivatedWindow.
				if (!silent && !Activated && !string.IsNullOrWhiteSpace(errorMessage))
				{
					System.Windows.Forms.MessageBox.Show(StrTrialActivationFailed + Environment.NewLine + errorMessage, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				// Written through the field, so RemainingDays' notifications are not raised. The
				// ring is recomputed before the new window is built.
				remainingDays = trialDuration;
				currentWindow?.Close();
				CalculateCurrentLoadingPoint();
				currentWindow = new TrialActivatedWindow(this);
				currentWindow.ShowDialog();
			}
		}

		public void SilentActivateTrial()
		{
			ActivateTrial(true);
		}

		public bool SendEvaluationRequest()
		{
			// False when there is no manager.
			return licenseManager?.SendEvaluationRequest(userInfo) ?? false;
		}

		private bool GenerateRequestForOfflineActivation()
		{
			// The request is saved as XML, starting on the desktop. The chosen path goes to
			// RequestFilePath, and the manager writes the request from the current key and serial.
			SaveFileDialog openSaveFileDialog = new SaveFileDialog();
			openSaveFileDialog.Title = LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.SaveRequestFile, "Save request file");
			openSaveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
			openSaveFileDialog.Filter = "XML|*.xml";
			openSaveFileDialog.FilterIndex = 1;
			openSaveFileDialog.RestoreDirectory = true;
			openSaveFileDialog.CheckFileExists = false;
			openSaveFileDialog.CheckPathExists = true;
			openSaveFileDialog.AddExtension = true;
			bool result = false;
			if (openSaveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				RequestFilePath = openSaveFileDialog.FileName;
				string errorMessage = string.Empty;
				result = licenseManager?.GenerateRequestFileForOfflineActivation(activationKey, serialNumber, requestFilePath, ref errorMessage) ?? false;
			}
			// The message follows result in both branches, so closing the dialog without choosing
			// a file also reports failure.
			System.Windows.Forms.MessageBox.Show(result ?
				LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.RequestFileGeneratedOk, "The request file for offline activation was generated successfully.") :
				LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.RequestFileNotGenerated, "Failed to generate request file for offline activation."));
			return result;
		}

		private bool LoadResponseForOfflineActivation()
		{
			// Assigning ResponseFilePath runs the manager's validation and captures the expiry
			// date that Next warns about.
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Title = LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.LoadResponseFile, "Load response file");
			openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
			openFileDialog.Filter = "XML|*.xml";
			openFileDialog.FilterIndex = 1;
			openFileDialog.RestoreDirectory = true;
			openFileDialog.CheckFileExists = false;
			openFileDialog.CheckPathExists = true;
			openFileDialog.AddExtension = true;
			openFileDialog.Multiselect = false;
			if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				ResponseFilePath = openFileDialog.FileName;
				return true;
			}
			return false;
		}

		private void RegisterFloatingServer()
		{
			// Empty input or a bad port shows a message and stays on the window, before the
			// manager is contacted.
			activationErrorMessage = null;
			if (string.IsNullOrWhiteSpace(Port) || string.IsNullOrWhiteSpace(ServerName))
			{
				System.Windows.Forms.MessageBox.Show(StrServerAndPortRequired, currentWindow.GetTitle(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			// Any letter, or a number outside 0 to 65535 such as "70000" or "-1", is refused.
			if ((port.Any(x => char.IsLetter(x)) || (int.TryParse(port, out int number) && (number < 0 || number > 65535))))
			{
				System.Windows.Forms.MessageBox.Show(StrInvalidPort, currentWindow.GetTitle(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			// The manager receives "port@server"; for example, Port "27000" and ServerName "srv01"
			// give "27000@srv01".
			string portAndServer = port + "@" + serverName;
			if ((bool)licenseManager?.CheckServerPort(portAndServer, ref activationErrorMessage))
			{
				Activated = licenseManager?.RegisterFloatingServer(serverName, port, OverwriteServerSettings, ref activationErrorMessage) ?? false;
				// Success sets failedRegisterServer false; a failure leaves it true, so Back
				// returns to RegisterServerWindow.
				if (activated)
					failedRegisterServer = false;
			}
			else
			{
				// A failed server check clears both fields through their setters, so the form is
				// empty when the user comes back.
				ServerName = string.Empty;
				Port = string.Empty;
			}
			FirePropertiesChanged(nameof(ActivationErrorMessage), nameof(HasActivationError), nameof(ActivationErrorId));
			currentWindow.Close();
			currentWindow = new ActivationResultWindow(this);
			currentWindow.ShowDialog();
		}

		private void LaunchContactUsNow()
		{
			String link = "";
			// The contact page is chosen by the current region's two-letter code. Canada is split
			// on the culture name en-CA, and any unlisted region gets the default page.
			switch (RegionInfo.CurrentRegion.TwoLetterISORegionName)
			{
				case "US": link = "https://us-office.example/contact-us/"; break;
				case "SI": link = "https://welvidex.example/sk/about-welvidex/kontakt/"; break;
				case "RO": link = "https://welvidex.example/ro/despre-welvidex/contact/"; break;
				case "PT": link = "https://welvidex.example/pt/sobre-a-welvidex/contactos/"; break;
				case "PL": link = "https://welvidex.example/pl/o-firmie/kontakt/"; break;
				case "IT": link = "https://welvidex.example/it/about-welvidex/contatti/"; break;
				case "FR": link = "https://welvidex.example/fr/a-propos-de-welvidex/contact/"; break;
				case "ES": link = "https://welvidex.example/es/sobre-welvidex/contacto/"; break;
				case "CZ": link = "https://welvidex.example/cz/o-spolecnostit-welvidex/kontakt/"; break;
				case "DE": link = "https://welvidex.example/de/ueber-welvidex/kontakt/"; break;
				case "CA": CultureInfo culture = CultureInfo.CurrentCulture;
					if (culture.Name == "en-CA")
						link = "https://welvidex.example/ca-en/about-welvidex/contact/";
					else
						link = "https://welvidex.example/ca-fr/a-propos-de-welvidex/contact/";
					break;

				default: link = "https://welvidex.example/uk/about-welvidex/contact/"; break;
			}

			ProcessStartInfo processStartInfo = new ProcessStartInfo($"{link}");
			// With UseShellExecute the system opens the link in its default handler instead of
			// trying to run it as an executable.
			processStartInfo.UseShellExecute = true;
			Process.Start(processStartInfo);
		}

		private bool ValidateTrialCode()
		{
			// False when there is no manager. It checks trialCode against the email in userInfo.
			return licenseManager?.ValidateTrialCode(userInfo?.EMail, trialCode) ?? false;
		}

		#endregion
	}
}
