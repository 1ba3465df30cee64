/*
 * Holds the state, commands and translated texts of a license activation wizard, and moves the
 * user between its modal windows. Start opens either the close-to-expiration window or the
 * license-type window. InitCommands builds the Cancel, Next, Back, Finish and Trial commands from
 * the type of CurrentWindow, so it has to run after CurrentWindow changes. Next, Back, TryActivate
 * and Activate close the current window and show the following one with ShowDialog, so each new
 * window runs inside the handler of the one before. The outcome is read afterwards from Activated
 * and RequiredGUIActionFromFlex, and the static LastWizardData keeps the instance while a Flex
 * action is pending.
 */
using Welvidex.Common;
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Forms;

namespace resourcesGui.WelvidexLicenseWizard
{
public class LicenseWizardData : DataContextBase
{
	private string applicationName = string.Empty;
	private string applicationVersion = string.Empty;
	private string customImagePath;
	private ImageSource customImage;
	private string activationKey = string.Empty;
	private string serialNumber = string.Empty;
	/// <summary>
	/// Set once by the constructor from the license manager; it stays 0 when there is no manager or
	/// the token doesn't parse as an integer.
	/// </summary>
	private int remainingDays;
	private bool expired;
	private bool currentlyUnderTrialOrEvaluation;
	private CloseToExpirationAction closeToExpirationAction;
	private LicenseType type;
	private ActivationType activationType;
	private BadConnectionOptions badConnectionOption;
	private string requestFilePath = string.Empty;
	private string responseFilePath = string.Empty;
	private string responseExpirationDate = string.Empty;
	/// <summary>
	/// Recomputed each time ActivationKey is assigned; false when there is no license manager.
	/// </summary>
	private bool hasFlexKey;
	/// <summary>
	/// Recomputed each time ResponseFilePath is assigned: true for a non-blank path that
	/// ValidateCryptlexOfflineResponse returns false for. Next and Activate then take the Flex
	/// route instead of Cryptlex activation.
	/// </summary>
	private bool hasFlexXmlResponse;
	private RequiredGUIActionFromFlex requiredGUIActionFromFlex;
	private bool activated;
	private ILicenseWrapperManager licenseManager;
	private LicenseWizardBaseWindow currentWindow;
	private MVVMCommand cancelCommand;
	private MVVMCommand nextCommand;
	private MVVMCommand backCommand;
	private MVVMCommand finishCommand;
	private MVVMCommand generateRequestCommand;
	private MVVMCommand loadResponseCommand;
	private MVVMCommand trialCommand;
	private string activationErrorMessage;
	private CryptlexActivationErrorIds activationErrorId;
	/// <summary>
	/// Shared by all instances; RequiredGUIActionFromFlex points it at the instance that last set a
	/// non-None action and clears it when set back to None.
	/// </summary>
	private static LicenseWizardData lastWizardData;
	private const int maxDemoDays = 15;

	/// <summary>
	/// Empty until a window is assigned.
	/// </summary>
	public string Title => currentWindow?.GetTitle() ?? string.Empty;

	public string ApplicationName
	{
	get => applicationName;
	set
	{
		applicationName = value;
		FirePropertyChanged("ApplicationName");
	}
	}

	public string ApplicationVersion
	{
	get => applicationVersion;
	set
	{
		applicationVersion = value;
		FirePropertyChanged("ApplicationVersion");
	}
	}

	public ImageSource CustomImage
	{
	get => customImage;
	set => customImage = value;
	}

	public LicenseWizardBaseWindow CurrentWindow
	{
	get => currentWindow;
	set => currentWindow = value;
	}

	public int RemainingDays
	{
	get => remainingDays;
	set
	{
		remainingDays = value;
		// The five other names are computed from remainingDays, so bound views must re-read them
		// whenever it changes.
		FirePropertiesChanged(new string[6]
		{
		"RemainingDays",
		"CloseToExpiration",
		"CloseToEvaluationEnd",
		"StrInfoAboutRemainingTime",
		"StrContactWelvidex",
		"StartsWithCloseToExpirationWindow"
		});
	}
	}

	public bool Expired => expired;

	public bool CloseToExpiration
	{
	get
	{
		// True only for a non-expired license with 0 to 15 days left inclusive. For example, 10
		// gives true, while 16 or -1 gives false.
		if (!Expired && remainingDays <= 15)
		{
		return remainingDays >= 0;
		}
		return false;
	}
	}

	public bool CloseToEvaluationEnd
	{
	get
	{
		if (CloseToExpiration)
		{
		return currentlyUnderTrialOrEvaluation;
		}
		return false;
	}
	}

	public bool StartsWithCloseToExpirationWindow
	{
	get
	{
		// False only for a non-expired license outside the close-to-expiration range that isn't
		// under trial or evaluation. Expired licenses always start on the close-to-expiration
		// window. For example, 30 days left on a purchased license goes to the license-type
		// window.
		if (!Expired && !CloseToExpiration)
		{
		return CurrentlyUnderTrialOrEvaluation;
		}
		return true;
	}
	}

	public CloseToExpirationAction CloseToExpirationAction
	{
	get => closeToExpirationAction;
	set
	{
		closeToExpirationAction = value;
		FirePropertiesChanged(new string[1]
		{
		"CloseToExpirationAction"
		});
	}
	}

	public bool CurrentlyUnderTrialOrEvaluation => currentlyUnderTrialOrEvaluation;

	/// <summary>
	/// Without a license manager, trial is reported as not allowed.
	/// </summary>
	public bool IsTrialAllowed => licenseManager?.IsASRTrialAllowed() ?? false;

	public bool IsNetworkAllowed
	{
	get
	{
		// Network activation is offered unless the manager reports an LM license configured.
		// Without a manager it is allowed.
		if (licenseManager != null)
		{
		return !licenseManager.IsLMLicenseConfigured();
		}
		return true;
	}
	}

	public string ActivationKey
	{
	get => activationKey;
	set
	{
		// The value is trimmed, so null must not be assigned. The Flex check runs on the trimmed
		// key, which is why UsingFlex is notified too.
		activationKey = value.Trim();
		hasFlexKey = licenseManager?.CheckFlexActivationKey(activationKey) ?? false;
		FirePropertiesChanged(new string[2]
		{
		"ActivationKey",
		"UsingFlex"
		});
	}
	}

	public string SerialNumber
	{
	get => serialNumber;
	set
	{
		// Trimmed like ActivationKey, so null must not be assigned.
		serialNumber = value.Trim();
		FirePropertyChanged("SerialNumber");
	}
	}

	public LicenseType Type
	{
	get => type;
	set
	{
		type = value;
		// Network and UsingFlex both derive from type, so they are notified with it.
		FirePropertiesChanged(new string[3]
		{
		"Type",
		"UsingFlex",
		"Network"
		});
	}
	}

	public bool Network => type == LicenseType.Network;

	public ActivationType ActivationType
	{
	get => activationType;
	set
	{
		activationType = value;
		FirePropertiesChanged(new string[2]
		{
		"ActivationType",
		"OfflineActivation"
		});
	}
	}

	public bool OfflineActivation
	{
	get => activationType == ActivationType.Offline;
	set
	{
		// Assigns only on a real change, so setting the same value raises no notifications.
		ActivationType activationType = value ? ActivationType.Offline : ActivationType.Online;
		if (activationType != this.activationType)
		{
		ActivationType = activationType;
		}
	}
	}

	public BadConnectionOptions BadConnectionOption
	{
	get => badConnectionOption;
	set
	{
		badConnectionOption = value;
		FirePropertyChanged("BadConnectionOption");
	}
	}

	public string RequestFilePath
	{
	get => requestFilePath;
	set
	{
		requestFilePath = value;
		FirePropertyChanged("RequestFilePath");
	}
	}

	public string ResponseFilePath
	{
	get => responseFilePath;
	set
	{
		responseFilePath = value;
		// Cleared first so that a date from a previous file can't survive. The validation call
		// fills it through the ref argument.
		responseExpirationDate = string.Empty;
		// A blank path short-circuits, so the manager isn't called and the flag is false. A
		// non-blank path needs licenseManager to be set, because it is called without a null
		// check.
		hasFlexXmlResponse = !string.IsNullOrWhiteSpace(responseFilePath) && !licenseManager.ValidateCryptlexOfflineResponse(responseFilePath, ref responseExpirationDate);
		FirePropertyChanged("ResponseFilePath");
	}
	}

	public bool UsingFlex
	{
	get
	{
		// Network, Evaluation and Trial always count as Flex. Standalone counts only when the key
		// was recognised as a Flex key, and any other type never counts.
		if (type != LicenseType.Network && type != LicenseType.Evaluation && type != LicenseType.Trial)
		{
		return type == LicenseType.Standalone && hasFlexKey;
		}
		return true;
	}
	}

	public bool Activated
	{
	get => activated;
	set
	{
		activated = value;
		FirePropertyChanged("Activated");
	}
	}

	public RequiredGUIActionFromFlex RequiredGUIActionFromFlex
	{
		get
		{
		return requiredGUIActionFromFlex;
		}
		set
		{
		requiredGUIActionFromFlex = value;
		// The static reference is kept only while a Flex action is outstanding.
		lastWizardData = ((requiredGUIActionFromFlex != RequiredGUIActionFromFlex.None) ? this : null);
		FirePropertyChanged("RequiredGUIActionFromFlex");
		}
		}

	public ILicenseWrapperManager LicenseWrapperManager => licenseManager;

	public MVVMCommand CancelCommand => cancelCommand;

	public MVVMCommand NextCommand => nextCommand;

	public MVVMCommand BackCommand => backCommand;

	public MVVMCommand FinishCommand => finishCommand;

	public MVVMCommand TrialCommand => trialCommand;

	public bool HasCancelCommand => cancelCommand != null;

	public bool HasNextCommand => nextCommand != null;

	public bool HasBackCommand => backCommand != null;

	public bool HasFinishCommand => finishCommand != null;

	public bool HasTrialCommand => trialCommand != null;

	public string ActivationErrorMessage => activationErrorMessage ?? string.Empty;

	public bool HasActivationError => !string.IsNullOrWhiteSpace(activationErrorMessage);

	public CryptlexActivationErrorIds ActivationErrorId => activationErrorId;

	public MVVMCommand GenerateRequestCommand => generateRequestCommand;

	public MVVMCommand LoadResponseCommand => loadResponseCommand;

	public string AdvanceInstallationLink => licenseManager.GetToken(16);

	public static LicenseWizardData LastWizardData => lastWizardData;

	public string StrCancel => Translate(TranslatableStringIds.Cancel, "Cancel");

	public string StrNext => Translate(TranslatableStringIds.Next, "Next") + " >>";

	public string StrBack
	{
		get
		{
		// On a failed result the Back button reads "Try again", matching Back, which then reopens
		// the activation window.
		if (currentWindow is ActivationResultWindow && !Activated)
		{
			return Translate(TranslatableStringIds.TryAgain, "Try again");
		}
		return "<< " + Translate(TranslatableStringIds.Previous, "Previous");
		}
		}

	public string StrFinish => Translate(TranslatableStringIds.Finish, "Finish");

	public string StrWelcomeToInstallationProcess => Translate(TranslatableStringIds.WelcomeToInstallationProcess);

	public string StrNodeLocked => Translate(TranslatableStringIds.NodeLockedActivation);

	public string StrNetwork => Translate(TranslatableStringIds.NetworkActivation);

	public string StrTrial => Translate(TranslatableStringIds.TrialActivation);

	public string StrRequestEvaluation => Translate(TranslatableStringIds.RequestEvaluation, "I want to request a 30 days evaluation");

	public string StrNeedAssistance => Translate(TranslatableStringIds.NeedAssistence);

	public string StrContactReseller => Translate(TranslatableStringIds.ContactReseller);

	public string StrWannaLeave => Translate(TranslatableStringIds.WannaLeave);

	public string StrOnlineActivation => Translate(TranslatableStringIds.OnlineActivation);

	public string StrOfflineActivation => Translate(TranslatableStringIds.OfflineActivation);

	public string StrOnlineActivationDetails => Translate(TranslatableStringIds.NodeLockedActivation) + Environment.NewLine + Translate(TranslatableStringIds.IfYouHaveAquired);

	public string StrOfflineActivationDetails => Translate(TranslatableStringIds.OfflineActivationDetails);

	public string StrSerialNumber => Translate(TranslatableStringIds.SerialNumber);

	public string StrActivationKey => Translate(TranslatableStringIds.ActivationKey);

	public string StrConnectionFailed => Translate(TranslatableStringIds.ConnectionFailed);

	public string StrWannaTryOffline => Translate(TranslatableStringIds.StrWannaTryOffline);

	public string StrRetryConnection => Translate(TranslatableStringIds.RetryConnection);

	public string StrGenerateOfflineRequest => Translate(TranslatableStringIds.GenerateOfflineRequest);

	public string StrLicenseProperlyInstalled => Translate(TranslatableStringIds.LicenseProperlyInstalled, "Your license <ACTIVATED_PROD_NAME><ACTIVATED_PROD_VER> <SERIAL_NUMBER> has been properly installed.\n<SOFTWARE_NAME> <SOFTWARE_VERSION> will start automatically if it is covered by the license you've just activated.");

	public string StrWishYouGoodUse => Translate(TranslatableStringIds.WishYouGoodUse);

	public string StrLicenseEndsSoon
	{
	get
	{
		if (!currentlyUnderTrialOrEvaluation)
		{
		return Translate(TranslatableStringIds.LicenseEndsSoon);
		}
		return Translate(TranslatableStringIds.EvaluationEndsSoon, "Your evaluation license will end in <REMAINING_DAYS> days.");
	}
	}

	/// <summary>
	/// The expired text depends only on whether the license was a trial or evaluation.
	/// </summary>
	public string StrLicenseExpired => Translate((!currentlyUnderTrialOrEvaluation) ? TranslatableStringIds.SoftwarePreviouslyActivated : TranslatableStringIds.EvaluationPeriodHasEnded);

	public string StrWelcome => Translate(TranslatableStringIds.Welcome);

	public string StrHopeEvaluationIsPositive => Translate(TranslatableStringIds.HopeEvaluationIsPositive, "We hope your evaluation is positive. Please, take a look at the available documentation \r\non the <COMPANY_NAME> website <WEB_LINK_COMPANY> \r\nor contact your reseller for more information.");

	public string StrContactWelvidex
	{
	get
	{
		// Expired trial or evaluation gives the dealer invitation, and a non-expired purchased
		// license gives the prompt to contact quickly. Expired purchased and non-expired trial
		// both give an empty string.
		if (Expired)
		{
		if (currentlyUnderTrialOrEvaluation)
		{
			return Translate(TranslatableStringIds.InviteToContactDealer);
		}
		}
		else if (!currentlyUnderTrialOrEvaluation)
		{
		return Translate(TranslatableStringIds.ContactWelvidexQuickly);
		}
		return string.Empty;
	}
	}

	public string StrInfoAboutRemainingTime
	{
	get
	{
		if (!Expired)
		{
		return StrLicenseEndsSoon;
		}
		return StrLicenseExpired;
	}
	}

	public string StrActivate => Translate(TranslatableStringIds.WantToActivate, "I want to activate my license");

	public string StrRequestLicense => Translate(TranslatableStringIds.RequestLicense);

	public string StrLaunchSoftware
	{
	get
	{
		if (!currentlyUnderTrialOrEvaluation)
		{
		return Translate(TranslatableStringIds.LaunchSoftware);
		}
		return Translate(TranslatableStringIds.ContinueEvaluation, "I want to continue evaluating <SOFTWARE_NAME>");
	}
	}

	public string StrLicenseActivationFailed => Translate(TranslatableStringIds.LicenseActivationFailed, "License activation failed.");

	public string StrLicenseActivationFailedWithError
	{
	get
	{
		CryptlexActivationErrorIds cryptlexActivationErrorIds = activationErrorId;
		// This error id means activation itself worked, so the heading says so instead of
		// reporting a failure.
		if (cryptlexActivationErrorIds == CryptlexActivationErrorIds.LA_E_RELEASE_VERSION_NOT_ALLOWED)
		{
		return Translate(TranslatableStringIds.LicenseActivationSucceededBut, "License activation succeeded but the application cannot run:");
		}
		return Translate(TranslatableStringIds.LicenseActivationFailedWithError, "License activation failed with the following error message:");
	}
	}

	public string StrInstallTemporaryLicense => Translate(TranslatableStringIds.InstallTemporaryLicense);

	public string StrOfflineActivationWarning => Translate(TranslatableStringIds.OfflineActivationWarning, "Should you choose to activate this license offline, you won't be able to return it until this date:");

	public string StrDoYouWishToActivate => Translate(TranslatableStringIds.DoYouWishToActivate, "Do you wish to activate?");

	/// <summary>
	/// The order matters: licenseManager and the trial and expiry flags must be stored before the
	/// Init calls. InitRemainingDays and InitLastKeyAndSerial read the manager and go through
	/// property setters that fire change notifications and, for the key, run the Flex check.
	/// </summary>
	public LicenseWizardData(string applicationName, string applicationVersion, string customImagePath, ILicenseWrapperManager licenseManager, bool currentlyUnderTrialOrEvaluation, bool expired)
	{
		this.applicationName = applicationName;
		this.applicationVersion = applicationVersion;
		this.customImagePath = customImagePath;
		this.licenseManager = licenseManager;
		this.currentlyUnderTrialOrEvaluation = currentlyUnderTrialOrEvaluation;
		this.expired = expired;
		InitRemainingDays();
		InitLastKeyAndSerial();
	}

	/// <summary>
	/// Not called by the constructor. An empty path, or one the Uri or BitmapImage constructors
	/// reject (for example a relative path), falls back to the packed default image, because the
	/// exception is swallowed.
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
		catch
		{
		}
		}
		if (useDefault)
		{
		customImage = new BitmapImage(new Uri("pack://application:,,,/resourcesGui;component/WelvidexLicenseWizard/Images/UniverWelvidex.bmp"));
		}
	}

	private void InitRemainingDays()
	{
		// A missing manager or an unparsable token leaves remainingDays at 0, and no notification
		// is raised.
		if (licenseManager != null && int.TryParse(licenseManager.GetToken(14), out int result))
		{
		RemainingDays = result;
		}
	}

	private void InitLastKeyAndSerial()
	{
		string key = null;
		string serial = null;
		// The previous key and serial are restored only when the manager returns both, still
		// accepts the key as a valid deactivated key, and the serial is non-empty.
		if (licenseManager != null && licenseManager.GetLastActivationKeyAndSerial(ref key, ref serial) && licenseManager.IsValidLastDeactivatedKey(key) && !string.IsNullOrEmpty(serial))
		{
		ActivationKey = key;
		SerialNumber = serial;
		}
	}

	/// <summary>
	/// Cancel and Next exist only on the license-type, close-to-expiration, activation and
	/// offline-request windows. Back exists on the activation window, and on the result window
	/// after a failed activation. Finish exists only on the result window, and Trial only there
	/// after a failed activation when trial is allowed. The generate-request and load-response
	/// commands are always created.
	/// </summary>
	public void InitCommands()
	{
		cancelCommand = ((currentWindow is LicenseTypeWindow) ? new MVVMCommand(delegate
		{
		Cancel(ask: true);
		}) : ((currentWindow is CloseToExpirationWindow) ? new MVVMCommand(delegate
		{
		Cancel(ask: true);
		}) : ((currentWindow is LicenseActivationWindow) ? new MVVMCommand(delegate
		{
		Cancel(ask: true);
		}) : ((!(currentWindow is GenerateOfflineRequestWindow)) ? null : new MVVMCommand(delegate
{
	Cancel(ask: true);
}, null)))));
		nextCommand = ((currentWindow is LicenseTypeWindow) ? new MVVMCommand(delegate
		{
		Next();
		}) : ((currentWindow is CloseToExpirationWindow) ? new MVVMCommand(delegate
		{
		Next();
		}) : ((currentWindow is LicenseActivationWindow) ? new MVVMCommand(delegate
		{
		Next();
		}) : ((!(currentWindow is GenerateOfflineRequestWindow)) ? null : new MVVMCommand(delegate
{
	Next();
}, null)))));
		backCommand = ((!(currentWindow is LicenseActivationWindow)) ? ((currentWindow is ActivationResultWindow && !Activated) ? new MVVMCommand(delegate
		{
		Back();
		}) : null) : new MVVMCommand(delegate
		{
		Back();
		}, null));
		finishCommand = ((currentWindow is ActivationResultWindow) ? new MVVMCommand(delegate
		{
		Finish();
		}) : null);
		generateRequestCommand = new MVVMCommand(delegate
		{
		GenerateRequestForOfflineActivation();
		});
		loadResponseCommand = new MVVMCommand(delegate
		{
		LoadResponseForOfflineActivation();
		});
		// Reads Activated, so this must run after the activation outcome is known for the result
		// window to show the trial option correctly.
		trialCommand = ((CurrentWindow is ActivationResultWindow && !Activated && IsTrialAllowed) ? new MVVMCommand(delegate
		{
		ActivateTrial();
		}) : null);
		// Every command and its Has flag is re-notified so that bindings pick up the commands for
		// the new window.
		FirePropertiesChanged(new string[12]
		{
		"CancelCommand",
		"NextCommand",
		"BackCommand",
		"FinishCommand",
		"HasCancelCommand",
		"HasNextCommand",
		"HasBackCommand",
		"HasFinishCommand",
		"GenerateRequestCommand",
		"LoadResponseCommand",
		"TrialCommand",
		"HasTrialCommand"
		});
	}

	private string Translate(TranslatableStringIds stringId, string fallbackString = "")
	{
		return LicenseGUIManager.Translate(licenseManager, stringId, fallbackString);
	}

	public void Start()
	{
		if (StartsWithCloseToExpirationWindow)
		{
		new CloseToExpirationWindow(this).ShowDialog();
		}
		else
		{
		new LicenseTypeWindow(this).ShowDialog();
		}
	}

	/// <summary>
	/// With ask, answering No keeps the wizard open and unchanged, and Yes clears any pending Flex
	/// action. Without ask, the pending action survives, which is how Next and ActivateTrial hand a
	/// Flex action to the caller. Either way Activated ends false.
	/// </summary>
	private void Cancel(bool ask)
	{
		if (ask)
		{
		if (System.Windows.Forms.MessageBox.Show(StrWannaLeave, currentWindow.Title, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
		{
			return;
		}
		RequiredGUIActionFromFlex = RequiredGUIActionFromFlex.None;
		}
		Activated = false;
		currentWindow?.Close();
	}

	private void Next()
	{
		// Cleared first so that only the branch taken below can leave an action pending.
		RequiredGUIActionFromFlex = RequiredGUIActionFromFlex.None;
		if (currentWindow is LicenseTypeWindow)
		{
		switch (type)
		{
		// Any type not listed below, including Standalone, continues to the activation window.
		default:
			currentWindow.Close();
			currentWindow = new LicenseActivationWindow(this);
			currentWindow.ShowDialog();
			break;
		case LicenseType.Network:
			RequiredGUIActionFromFlex = RequiredGUIActionFromFlex.ActivateNetwork;
			Cancel(ask: false);
			break;
		case LicenseType.Evaluation:
			RequiredGUIActionFromFlex = RequiredGUIActionFromFlex.RequestEvaluation;
			Cancel(ask: false);
			break;
		case LicenseType.Trial:
			ActivateTrial();
			break;
		}
		}
		else if (currentWindow is LicenseActivationWindow)
		{
		// A Flex key, or an offline response file flagged for Flex, hands activation to the caller
		// instead of activating here.
		if (hasFlexKey || (OfflineActivation && hasFlexXmlResponse))
		{
			RequiredGUIActionFromFlex = RequiredGUIActionFromFlex.ActivateStandalone;
			Cancel(ask: false);
		}
		else
		{
			// Offline only: when the response carries a parsable date, the user must confirm it,
			// shown as dd-MMM-yyyy HH:mm. Answering No returns and keeps the activation window
			// open.
			if (OfflineActivation && !string.IsNullOrWhiteSpace(responseExpirationDate) && DateTime.TryParse(responseExpirationDate, out DateTime result) && System.Windows.Forms.MessageBox.Show(StrOfflineActivationWarning + Environment.NewLine + result.ToString("dd-MMM-yyyy HH:mm") + Environment.NewLine + StrDoYouWishToActivate, currentWindow.Title, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
		{
			return;
		}
			currentWindow.Close();
			// TryActivate opens either the bad-connection window or the result window.
			TryActivate();
		}
		}
		else if (currentWindow is GenerateOfflineRequestWindow)
		{
		currentWindow.Close();
		// Retrying goes back through TryActivate, so another unreachable server shows this window
		// again. Generating a request, or any other option, ends the wizard without activation.
		switch (badConnectionOption)
		{
		case BadConnectionOptions.RetryConnection:
			TryActivate();
			break;
		case BadConnectionOptions.GenerateOfflineRequest:
			GenerateRequestForOfflineActivation();
			Activated = false;
			break;
		default:
			Activated = false;
			break;
		}
		}
		else
		{
		if (!(currentWindow is CloseToExpirationWindow))
		{
			return;
		}
		currentWindow.Close();
		switch (closeToExpirationAction)
		{
		case CloseToExpirationAction.Activate:
			// The field is set directly, so no Type, UsingFlex or Network notifications are raised
			// here.
			type = LicenseType.Standalone;
			currentWindow = new LicenseActivationWindow(this);
			currentWindow.ShowDialog();
			break;
		case CloseToExpirationAction.Network:
{
			type = LicenseType.Network;
			RequiredGUIActionFromFlex = RequiredGUIActionFromFlex.ActivateNetwork;
			Cancel(ask: false);
			break;
}
		case CloseToExpirationAction.RequestLicense:
			RequiredGUIActionFromFlex = RequiredGUIActionFromFlex.RequestLicense;
			Cancel(ask: false);
			break;
		// The close-to-expiration window is already closed and no new one is shown, so the wizard
		// ends reporting Activated as true.
		case CloseToExpirationAction.LaunchSoftware:
		Activated = true;
		break;
		}
		}
	}

	/// <summary>
	/// From the activation window, Back returns to whichever first window Start would have chosen.
	/// From a failed result, it returns to the activation window to try again. From any other
	/// window it does nothing.
	/// </summary>
	private void Back()
	{
		if (currentWindow is LicenseActivationWindow)
		{
		currentWindow.Close();
		if (StartsWithCloseToExpirationWindow)
		{
			currentWindow = new CloseToExpirationWindow(this);
		}
		else
		{
			currentWindow = new LicenseTypeWindow(this);
		}
		currentWindow.ShowDialog();
		}
		else if (currentWindow is ActivationResultWindow && !Activated)
		{
		currentWindow.Close();
		currentWindow = new LicenseActivationWindow(this);
		currentWindow.ShowDialog();
		}
	}

	/// <summary>
	/// Clears any pending Flex action and closes the window, leaving Activated as it is.
	/// </summary>
	private void Finish()
	{
		RequiredGUIActionFromFlex = RequiredGUIActionFromFlex.None;
		currentWindow?.Close();
	}

	public void TryActivate()
	{
		// Only an online attempt against an unreachable server shows the bad-connection window.
		// Offline activation, a reachable server or a missing manager goes straight to Activate.
		if (licenseManager != null && licenseManager.GetCryptlexServerState(true) == CryptlexServerStateCs.Unreachable && !OfflineActivation)
		{
		currentWindow = new GenerateOfflineRequestWindow(this);
		currentWindow.ShowDialog();
		}
		else
		{
		Activate();
		}
	}

	public bool Activate()
	{
		// Flex cases end the wizard without a result window, leaving Activated false, so false is
		// returned.
		if (hasFlexKey || hasFlexXmlResponse)
		{
		Cancel(ask: false);
		}
		else
		{
		// The previous error is reset before the attempt, so that a success doesn't keep showing
		// an old message.
		activationErrorMessage = null;
		activationErrorId = CryptlexActivationErrorIds.LA_OK;
		int errorId = (int)activationErrorId;
		// Either call can write the message and error id through ref. Without a manager the result
		// is false and the error id stays LA_OK.
		Activated = (OfflineActivation ? (licenseManager?.ActivateLicenseOffline(responseFilePath, ref activationErrorMessage, ref errorId) ?? false) : (licenseManager?.ActivateLicenseOnline(activationKey, serialNumber, ref activationErrorMessage, ref errorId) ?? false));
		if (!Activated)
		{
			// The error id is stored only on failure. On success it stays LA_OK even if the call
			// wrote another value.
			activationErrorId = (CryptlexActivationErrorIds)errorId;
		}
		FirePropertiesChanged(new string[3]
		{
			"ActivationErrorMessage",
			"HasActivationError",
			"ActivationErrorId"
		});
		currentWindow = new ActivationResultWindow(this);
		// Returns only after the result window closes, so the value returned reflects any later
		// Back or Trial actions on that window.
		currentWindow.ShowDialog();
		}
		return Activated;
	}

	public void ActivateTrial()
	{
		// Type is changed only when needed, so its notifications fire only on a real change.
		if (type != LicenseType.Trial)
		{
		Type = LicenseType.Trial;
		}
		RequiredGUIActionFromFlex = RequiredGUIActionFromFlex.RequestTrial;
		Cancel(ask: false);
	}

	private bool GenerateRequestForOfflineActivation()
	{
		System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
		saveFileDialog.Title = LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.SaveRequestFile, "Save request file");
		saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
		saveFileDialog.Filter = "XML|*.xml";
		saveFileDialog.FilterIndex = 1;
		saveFileDialog.RestoreDirectory = true;
		saveFileDialog.CheckFileExists = false;
		saveFileDialog.CheckPathExists = true;
		saveFileDialog.AddExtension = true;
		bool result = false;
		// Cancelling the dialog leaves result false, so the failure message is shown in that case
		// too.
		if (saveFileDialog.ShowDialog() == DialogResult.OK)
		{
		RequestFilePath = saveFileDialog.FileName;
		// The request is built from the current key and serial. Without a manager it counts as
		// failed.
		result = (licenseManager?.GenerateRequestFileForOfflineActivation(activationKey, serialNumber, requestFilePath) ?? false);
		}
		System.Windows.Forms.MessageBox.Show(result ? LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.RequestFileGeneratedOk, "The request file for offline activation was generated successfully.") : LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.RequestFileNotGenerated, "Failed to generate request file for offline activation."));
		return result;
	}

	private bool LoadResponseForOfflineActivation()
	{
		System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
		openFileDialog.Title = LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.LoadResponseFile, "Load response file");
		openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
		openFileDialog.Filter = "XML|*.xml";
		openFileDialog.FilterIndex = 1;
		openFileDialog.RestoreDirectory = true;
		// Existence isn't enforced here. Assigning ResponseFilePath below runs the Cryptlex
		// validation on whatever path was chosen.
		openFileDialog.CheckFileExists = false;
		openFileDialog.CheckPathExists = true;
		openFileDialog.AddExtension = true;
		openFileDialog.Multiselect = false;
		if (openFileDialog.ShowDialog() == DialogResult.OK)
		{
		ResponseFilePath = openFileDialog.FileName;
		return true;
		}
		return false;
	}
}
}
