/*
 * View models for the license error window. ErrorData holds one product error.
 * LicenseErrorDataContext wraps a list of errors in an observable collection and exposes
 * translated labels and a title built from license manager tokens. It offers three commands: OK
 * closes the attached window, server status hands off to the license manager, and save writes the
 * errors to an XML file the user picks. LicenseErrorWindow assigns itself to Window when it is
 * built, and Close depends on that.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;

namespace resourcesGui.WelvidexLicenseWizard;

/// <summary>
/// One error entry. Unlike Errors and ShowDetails on the data context, its setters raise no
/// property-changed event.
/// </summary>
public class ErrorData : DataContextBase
{
	private string productName = string.Empty;

	private string productId = string.Empty;

	private int id;

	private string message = string.Empty;

	private bool visible = true;

	public string ProductName
	{
		get
		{
			return productName;
		}
		set
		{
			productName = value;
		}
	}

	public string ProductId
	{
		get
		{
			return productId;
		}
		set
		{
			productId = value;
		}
	}

	public int Id
	{
		get
		{
			return id;
		}
		set
		{
			id = value;
		}
	}

	public string Message
	{
		get
		{
			return message;
		}
		set
		{
			message = value;
		}
	}

	public string FullMessage
	{
		get
		{
			// For example, ProductName "Suite" and Message "Expired" give "Suite: Expired".
			return ProductName + ": " + Message;
		}
	}

	public bool Visible
	{
		get
		{
			return visible;
		}
		set
		{
			visible = value;
		}
	}



	public ErrorData(string productName, string productId, int id, string message, bool visible)
	{
		this.productName = productName;
		this.productId = productId;
		this.id = id;
		this.message = message;
		this.visible = visible;
	}
}

public class LicenseErrorDataContext : DataContextBase
{
	private LicenseErrorWindow window;

	private ObservableCollection<ErrorData> errors;

	private MVVMCommand okCommand;

	private MVVMCommand serverStatusCommand;

	private MVVMCommand saveCommand;

	private ILicenseWrapperManager licenseManager;

	private bool showDetails;

	public LicenseErrorWindow Window
	{
		get
		{
			return window;
		}
		set
		{
			window = value;
		}
	}

	public ObservableCollection<ErrorData> Errors
	{
		get
		{
			return errors;
		}
		set
		{
			errors = value;
			// HasVisibleErrors is derived from the collection, so both names are raised. Adding or
			// removing items in place raises neither.
			FirePropertiesChanged("Errors", "HasVisibleErrors");
		}
	}

	public MVVMCommand OkCommand
	{
		get
		{
			return okCommand;
		}
	}

	public MVVMCommand ServerStatusCommand
	{
		get
		{
			return serverStatusCommand;
		}
	}

	public MVVMCommand SaveCommand
	{
		get
		{
			return saveCommand;
		}
	}

	public string LinkWelvidexWorld
	{
		get
		{
			return licenseManager.GetToken(TokenID.TOKEN_LINK_WELVIDEX_WORLD);
		}
	}

	public bool HasVisibleErrors
	{
		get
		{
			// False for a null or empty collection, and also when every entry is null or hidden,
			// e.g. two errors that both have Visible set to false.
			if (errors != null && errors.Count > 0)
			{
				return errors.Any((ErrorData err) => err != null && err.Visible);
			}
			return false;
		}
	}

	public bool ShowDetails
	{
		get
		{
			return showDetails;
		}
		set
		{
			showDetails = value;
			FirePropertyChanged("ShowDetails");
		}
	}

	public string Title
	{
		get
		{
			// With a null manager the name and version are empty, giving "  - " followed by the
			// translated label; otherwise the title reads like "App 2.1 - " plus the label.
			string applicationName = licenseManager?.GetToken(TokenID.TOKEN_PACKAGE_NAME) ?? string.Empty;
			string applicationVersion = licenseManager?.GetToken(TokenID.TOKEN_PACKAGE_VERSION) ?? string.Empty;
            return applicationName + " " + applicationVersion + " - " + StrLicenseError;
        }
	}

	public LicenseErrorDataContext(List<ErrorData> errors, ILicenseWrapperManager licenseManager)
	{
		// Copies the given list, so later changes to that list do not reach Errors. A null list
		// throws ArgumentNullException.
		this.errors = new ObservableCollection<ErrorData>(errors);
		this.licenseManager = licenseManager;
		// Each command wraps one of the private actions below, so the XAML can bind buttons to
		// them.
		okCommand = new MVVMCommand(delegate
		{
			Close();
		});
		serverStatusCommand = new MVVMCommand(delegate
		{
			ServerStatus();
		});
		saveCommand = new MVVMCommand(delegate
		{
			SaveErrors();
		});
	}


    public string StrLicenseError { get { return LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.LicenseError, ""); } }
    public string StrCommandNotAuthorized { get { return LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.CommandNotAuthorized, ""); } }
    public string StrNeedAssistence { get { return LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.NeedAssistence, ""); } } 
    public string StrPleaseContactYourReseller { get { return LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.PleaseContactYourReseller, ""); } }
    public string StrOk { get { return LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.Ok, "Ok"); } }
    public string StrDetails { get { return LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.Details, ""); } }
    public string StrServerStatus { get { return LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.ServerStatus, "Server Status"); } }
    public string StrSave { get { return LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.SaveErrors, "Save Errors"); } }
    public string StrSaveErrorsFile { get { return LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.SaveErrorsFile, "Save Errors File"); } }
	
	private void Close()
	{
		// Does nothing until Window has been set.
		window?.Close();
	}
    private string Translate( TranslatableStringIds stringId )
    {
        return LicenseGUIManager.Translate(licenseManager, stringId,"");
    }
    private void SaveErrors()
	{
		using System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();
        dialog.Title = StrSaveErrorsFile;
		dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
		dialog.Filter = "XML|*.xml";
		dialog.FilterIndex = 1;
		dialog.RestoreDirectory = true;
		// The chosen folder must exist, but the file need not.
		dialog.CheckFileExists = false;
		dialog.CheckPathExists = true;
		dialog.AddExtension = true;
		// Asks for the file name.
		if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK || string.IsNullOrWhiteSpace(dialog.FileName))
		{
			return; // User canceled.
		}
        try
		{
			XmlDocument doc = new XmlDocument();
			XmlElement xErrors = doc.CreateElement("Errors");
			doc.AppendChild(xErrors);
			// Every error is written, hidden ones included, as an element with attributes only,
			// e.g. <Error Id="3" Message="Expired" ProductId="P1" ProductName="Suite" />. Null
			// strings become empty attributes.
			foreach (ErrorData err in errors)
			{
				XmlNode xError = doc.CreateNode(XmlNodeType.Element, "Error", string.Empty);
				XmlAttribute xId = doc.CreateAttribute("Id");
				xId.Value = err.Id.ToString();
				xError.Attributes.Append(xId);
				XmlAttribute xMessage = doc.CreateAttribute("Message");
				xMessage.Value =  err.Message??string.Empty;
				xError.Attributes.Append(xMessage);
				XmlAttribute xProductId = doc.CreateAttribute("ProductId");
				xProductId.Value =  err.ProductId ?? string.Empty;
				xError.Attributes.Append(xProductId);
				XmlAttribute xProductName = doc.CreateAttribute("ProductName");
				xProductName.Value =  err.ProductName ?? string.Empty;
				xError.Attributes.Append(xProductName);
				xErrors.AppendChild(xError);
			}
			// An existing file is overwritten; a failure while building or writing the file is
			// shown to the user.
			doc.Save(dialog.FileName);
		}
		catch (Exception ex)
		{
			System.Windows.Forms.MessageBox.Show(ex.Message, StrSaveErrorsFile, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
		}
	}

	private void ServerStatus()
	{
		// Does nothing when no license manager was supplied.
		licenseManager?.LaunchServerAssignments();
    }
}
