/*
 * Base for the license windows: it fixes the size behaviour, icon and background, and opens each
 * new window where the last one closed. Two static fields are shared by every subclass, so an
 * error window and a wizard window reuse one position. The first window opens centered, and
 * OnClosing records Left and Top for later windows. On construction it asks user32 to enumerate
 * top-level windows, and makes itself topmost if any visible topmost window of this process
 * exists, so it is not hidden behind that window.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using System.Windows;using System.Runtime.InteropServices;
namespace resourcesGui.WelvidexLicenseWizard;



/// <summary>
/// The base class for for license errors,evaluation request and register windows.
/// All of them are started in the same location. After the first time, the window stores the
/// location in static members to open at the same location next time.
/// </summary>
public class LicenseBaseWindow : Window
{
    [DllImport( "user32.dll", SetLastError = true, CharSet = CharSet.Unicode )]
    public static extern bool EnumWindows( EnumWindowsProc enumProc, nint lParam );
    [DllImport( "user32.dll", SetLastError = true, CharSet = CharSet.Unicode )]
    public static extern int GetWindowThreadProcessId(nint hWnd, out int lpdwProcessId );
    [DllImport( "user32.dll", SetLastError = true )]
    private static extern int GetWindowLong( nint hWnd, int nIndex );
    [DllImport( "user32.dll" )]
    private static extern bool IsWindowVisible( nint hWnd );

    public delegate bool EnumWindowsProc( nint hWnd, nint lParam );

    private const int GWL_STYLE = -16;
    private const int GWL_EXSTYLE = -20;
    private const int WS_EX_TOPMOST = 0x00000008;
    private const int WS_EX_TOOLWINDOW = 0x00000080;
    private const int WS_CHILD = 0x40000000;
    
    /// <summary>
    /// Stores the location of the window.
    /// </summary>
    protected static double? lastWindowLeft;
    /// <summary>
    /// Stores the location of the window.
    /// </summary>
    protected static double? lastWindowTop;

    

    /// <summary>
    /// True when the window's extended style has the WS_EX_TOPMOST bit set.
    /// </summary>
    public static bool IsWindowTopMost( nint hWnd )
    {
        int exstyle = GetWindowLong( hWnd, GWL_EXSTYLE );
        return ( exstyle & WS_EX_TOPMOST ) == WS_EX_TOPMOST;
    }
    public static bool AnyTopMostWindowFound()
    {
        bool topMost = false;
        var currentProcess = System.Diagnostics.Process.GetCurrentProcess();
        if ( currentProcess == null ) {
            return topMost;
        }
        // The callback runs once per top-level window. Returning false stops the enumeration at
        // the first match, and the lambda captures topMost so the result outlives the call.
        EnumWindows( ( hWnd, lParam ) => {
            GetWindowThreadProcessId( hWnd, out int pid );
            if ( currentProcess.Id == pid && IsWindowVisible( hWnd ) && IsWindowTopMost( hWnd ) ) {
                topMost = true;
                return false;
            }
            return true;
        }, System.IntPtr.Zero );
        return topMost;
    }



    /// <summary>
    /// Pack URI to the icon resource inside the assembly named by LicenseWizardData.AssemblyName.
    /// </summary>
    protected static string WelvidexIconPath
    {
        get { return "pack://application:,,,/" + LicenseWizardData.AssemblyName + ";component/WelvidexLicenseWizard/Images/Welvidex.ico"; }
    }


    public LicenseBaseWindow()
	{
		this.ShowInTaskbar = true;
		this.SizeToContent = SizeToContent.WidthAndHeight;
		this.AllowsTransparency = false;
		this.ResizeMode = ResizeMode.NoResize;
        Icon = new System.Windows.Media.Imaging.BitmapImage( new Uri( WelvidexIconPath ) );
		Background = new System.Windows.Media.SolidColorBrush( System.Windows.Media.Color.FromRgb( 240, 240, 240 ) );
		Closing += OnClosing;

        // Shows the window in the last location, otherwise centers the window.
        if ( lastWindowLeft != null && lastWindowTop != null ) {
            Left = (double)lastWindowLeft;
            Top = (double)lastWindowTop;
        }
        else {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        // Checked only once, at construction; a topmost window that appears later does not change
        // this.
        Topmost = AnyTopMostWindowFound();
	}

    bool TrySetOwner()
    {
        var currentProcess = System.Diagnostics.Process.GetCurrentProcess();
        if ( currentProcess != null ) {
            nint parentHandle = currentProcess.MainWindowHandle;
            if ( parentHandle != IntPtr.Zero && IsWindowInTaskBar( parentHandle ) ) {
                new System.Windows.Interop.WindowInteropHelper(this).Owner = parentHandle;
                return true;
            }
        }
        return false;
    }
    bool IsWindowInTaskBar( nint hwnd )
    {
        var style = GetWindowLong( hwnd, GWL_STYLE );
        var exStyle = GetWindowLong( hwnd, GWL_EXSTYLE );

        if ( (exStyle & WS_EX_TOOLWINDOW) != 0 ) {
            return false;
        }
        if ( ( style & WS_CHILD ) != 0 ) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Stores the location of the window for later openings.
    /// </summary>
    protected virtual void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
	{
		// Overrides must call this base method, or the next window opens centered or at an older
		// position.
		lastWindowLeft = Left;
		lastWindowTop = Top;
	}
}
