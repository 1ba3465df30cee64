using System;
using System.Windows;
using System.Windows.Media;

namespace resourcesGui.WelvidexLicenseWizard;

/// <summary>
/// The base class for all windows in the license wizard. All this windows need 
/// to be initialised with a LicenseWizardData because of the the biding to 
/// specific elements.
/// </summary>
public abstract class LicenseWizardBaseWindow : LicenseBaseWindow
{
	protected LicenseWizardData data;

	public abstract LicenseWizardBaseWindow Clone();

	public LicenseWizardData Data
	{
		get
		{
			return data;
		}
	}

	/// <summary>
	/// Registers this window as the data's current window before the view is built, so bindings and
	/// commands target it.
	/// </summary>
	public LicenseWizardBaseWindow(LicenseWizardData data)
	{
		this.data = data;
		if (data != null)
		{
			data.CurrentWindow = this;
			data.InitCustomImage();
            data.InitCommands();
		}
		// The image brush replaces the solid gray background set by the base constructor.
		SizeToContent = SizeToContent.WidthAndHeight;
		AllowsTransparency = false;
		ResizeMode = ResizeMode.NoResize;
		Background = new ImageBrush(new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + LicenseWizardData.AssemblyName + ";component/WelvidexLicenseWizard/Images/Background_1.png")));
        DataContext = data;
	}

	public virtual string GetTitle()
	{
		// Without an application name or version the title is empty, not partial.
		if (data?.ApplicationName == null || data?.ApplicationVersion == null)
		{
			return string.Empty;
		}
        return data.ApplicationName + " " + data.ApplicationVersion + " - " + LicenseGUIManager.Translate( data.LicenseWrapperManager, TranslatableStringIds.LicenseWizard, "License Wizard" );
	}
}
