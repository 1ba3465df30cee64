/*
 * Supplies the bindings for the license error window: a list of per-product errors, translated
 * labels and three commands. The window hands itself to the context through Window, and after that
 * the OK command can close it. The save command writes the errors to an XML file the user picks.
 * The server status command calls the license manager's LaunchServerAssignments. Translated
 * strings and product tokens are fetched from the license manager on each read, not cached.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace resourcesGui.WelvidexLicenseWizard;

/// <summary>
/// One error row. FullMessage joins the product name and the message, so ProductName "A" and
/// Message "expired" give "A: expired"; Visible decides whether the row counts toward
/// HasVisibleErrors.
/// </summary>
public class ErrorData : DataContextBase
{
    string productName = string.Empty;
    string productId = string.Empty;
    int id = 0;
    string message = string.Empty;
    bool visible = true;

    /// <summary>
    /// ErrorData constructor
    /// </summary>
    public ErrorData(string productName, string productId, int id, string message, bool visible)
    {
        this.productName = productName;
        this.productId = productId;
        this.id = id;
        this.message = message;
        this.visible = visible;
    }

    public string ProductName
    {
        get => productName;
        set => productName = value;
    }

    public string ProductId 
    { 
        get => productId; 
        set => productId = value; 
    }

    public int Id
    {
        get => id;
        set => id = value;
    }

    public string Message
    {
        get => message;
        set => message = value;
    }

    public string FullMessage => ProductName + ": " + Message;

    public bool Visible 
    { 
        get => visible; 
        set => visible = value; 
    }

}

public class LicenseErrorDataContext : DataContextBase
{
    /// <summary>
    /// Assigned by LicenseErrorWindow's constructor; while it is still null, Close does nothing.
    /// </summary>
    LicenseErrorWindow window;

    ObservableCollection<ErrorData> errors;
    MVVMCommand okCommand;
    MVVMCommand serverStatusCommand;
    MVVMCommand saveCommand;
    ILicenseWrapperManager licenseManager;
    /// <summary>
    /// Starts false, so details begin collapsed unless a binding sets it.
    /// </summary>
    bool showDetails;

    public LicenseErrorWindow Window 
    { 
        get => window;
        set => window = value;
    }
    
    /// <summary>
    /// LicenseErrorDataContext Constructor
    /// </summary>
    public LicenseErrorDataContext (List<ErrorData> errors, ILicenseWrapperManager licenseManager)
    {
        // The list is copied into a new collection, so later changes to the caller's list are not
        // shown; a null list makes this constructor throw.
        this.errors = new ObservableCollection<ErrorData>(errors);
        this.licenseManager = licenseManager;

        // Each command only forwards to a private method of this class; the parameter passed to it
        // is ignored.
        okCommand = new MVVMCommand(obj => { Close(); });
        serverStatusCommand = new MVVMCommand(obj => { ServerStatus(); });
        saveCommand = new MVVMCommand(obj => { SaveErrors(); });
    }

    public ObservableCollection<ErrorData> Errors 
    { 
        get => errors;
        set
        {
            errors = value;
            // HasVisibleErrors is computed from the collection, so it is announced together with
            // Errors. Adding or removing items in the existing collection raises neither
            // notification.
            FirePropertiesChanged("Errors", "HasVisibleErrors");
        }
    }

    public MVVMCommand OkCommand => okCommand;
    public MVVMCommand ServerStatusCommand => serverStatusCommand;
    public MVVMCommand SaveCommand => saveCommand;

    /// <summary>
    /// Read from the license manager each time the binding asks for it.
    /// </summary>
    public string LinkWelvidexWorld => licenseManager.GetToken((int)LicenseToken.PRODUCT_LICENSE_SERVER_LINK);
    public bool HasVisibleErrors
    {
        get
        {
            // Null entries are skipped. For example, two errors with Visible false and true give
            // true; a null or empty collection gives false.
            if (errors != null && errors.Count > 0)
                return errors.Any(err => err != null && err.Visible == true);
            return false;
        }
    }

    public bool ShowDetails
    {
        get => showDetails;
        set
        {
            showDetails = value;
            FirePropertyChanged("ShowDetails");
        }
    }

    //Window Title
    public string Title => ($"{licenseManager?.GetToken((int)LicenseToken.PRODUCT_SHORT_NAME)} {licenseManager?.GetToken((int)LicenseToken.PRODUCT_VIEW_NAME)} - {StrLicenseError}");

    //local texts
    /// <summary>
    /// Returns text localized for called used
    /// </summary>
    public string StrLicenseError => LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.LicenseError);
    /// <summary>
    /// Returns text localized for called used
    /// </summary>
    public string StrCommandNotAuthorized => LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.CommandNotAuthorized);

    /// <summary>
    /// Returns text localized for called used
    /// </summary>
    public string StrNeedAssistence => LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.NeedAssistence);

    /// <summary>
    /// Returns text localized for called used
    /// </summary>
    public string StrPleaseContactYourReseller => LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.PleaseContactYourReseller);
    /// <summary>
    /// Returns text localized for called used
    /// </summary>
    public string StrOk => LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.Ok, "Ok");
    /// <summary>
    /// Returns text localized for called used
    /// </summary>
    public string StrDetails => LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.Details);
    /// <summary>
    /// Returns text localized for called used
    /// </summary>
    public string StrServerStatus => LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.ServerStatus, "Server Status");
    /// <summary>
    /// Returns text localized for called used
    /// </summary>
    public string StrSave => LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.SaveErrors, "Save Errors");
    /// <summary>
    /// Returns text localized for called used
    /// </summary>
    public string StrSaveErrorsFile => LicenseGUIManager.Translate(licenseManager, TranslatableStringIds.SaveErrorsFile, "Save Errors File");

    void Close()
    {
        // Null-conditional so OK is harmless before a window is attached.
        window?.Close();
    }

    string Translate(TranslatableStringIds stringId)
    {
        // Passes no fallback text, unlike the Str properties that supply one.
        return LicenseGUIManager.Translate(licenseManager, stringId);
    }

    /// <summary>
    /// Runs only from the save command. Cancelling the dialog or entering a blank name writes
    /// nothing.
    /// </summary>
    void SaveErrors()
    {
        // The WinForms dialog is disposed when the method returns.
        using var sfd = new System.Windows.Forms.SaveFileDialog();
        sfd.Title = StrSaveErrorsFile;
        sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        sfd.Filter = "XML|*.xml";
        sfd.FilterIndex = 1;
        // RestoreDirectory resets the process's current directory after the dialog closes, so
        // browsing does not change it.
        sfd.RestoreDirectory = true;
        // CheckFileExists is false so a new file name can be typed; CheckPathExists still requires
        // the folder to exist.
        sfd.CheckFileExists = false;
        sfd.CheckPathExists = true;
        // A name typed without an extension gets ".xml" from the filter appended.
        sfd.AddExtension = true;

        if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
            if (!string.IsNullOrWhiteSpace(sfd.FileName))
            {
                try
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    System.Xml.XmlElement root = doc.CreateElement("Errors");
                    doc.AppendChild(root);

                    // Every entry is written, including hidden ones. The output looks like
                    // <Errors><Error Id="5" Message="..." ProductId="..."
                    // ProductName="..."/></Errors>.
                    foreach (var error in errors)
                    {
                        // Creates an element named Error with no namespace.
                        var node = doc.CreateNode("element", "Error", string.Empty);

                        var att = doc.CreateAttribute("Id");
                        att.Value = error.Id.ToString();
                        node.Attributes.Append(att);

                        att = doc.CreateAttribute("Message");
                        // Null text becomes an empty string, so every Error element carries all
                        // four attributes.
                        att.Value = error.Message ?? string.Empty;
                        node.Attributes.Append(att);

                        att = doc.CreateAttribute("ProductId");
                        att.Value = error.ProductId ?? string.Empty;
                        node.Attributes.Append(att);

                        att = doc.CreateAttribute("ProductName");
                        att.Value = error.ProductName ?? string.Empty;
                        node.Attributes.Append(att);

                        root.AppendChild(node);
                    }

                    // An existing file at this path is overwritten.
                    doc.Save(sfd.FileName);
                }
                catch (Exception ex)
                {
                    // Any failure while building or writing is reported in a message box with the
                    // exception text and is not rethrown.
                    System.Windows.Forms.MessageBox.Show(ex.Message, StrSaveErrorsFile, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
        }
    }
    void ServerStatus()
    {
        // Does nothing when no license manager was supplied.
        licenseManager?.LaunchServerAssignments();
    }

}
