using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Media;


namespace resourcesGui.WelvidexLicenseWizard;
/// <summary>
/// Base window of the license dialogs
/// </summary>
public class LicenseBaseWindow : Window
{
    /// <summary>
    /// Shared by every license window, so the next dialog opens where the last one was closed. Both
    /// values are null until the first window closes.
    /// </summary>
    protected static double? lastWindowLeft;
    protected static double? lastWindowTop;

    //Provides the unmanaged method EnumWindows. The EnumWindows function enumerates all top-level windows 
    //on the screen by passing the handle to each window, in turn, to an application-defined callback function.
    [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
    public static extern bool EnumWindows(EnumWindowsProc enumProc, nint lParam);

    //The GetWindowThreadProcessId function retrieves the identifier of the thread that created 
    //the specified window and, optionally, the identifier of the process that created the window.
    [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
    public static extern int GetWindowThreadProcessId(nint hWnd, out int lpdwProcessId);

    //Provides the unmanaged method GetWindowLong. The GetWindowLong function retrieves information about the specified window. 
    //The function also retrieves the 32-bit (long) value at the specified offset into the extra window memory.
    [DllImport("user32.dll", SetLastError = true)]
    private static extern int GetWindowLong(nint hWnd, int nIndex);

    //Provides the unmanaged method IsWindowVisible. retrieves the visibility state of the specified window.
    [DllImport("user32.dll")]
    private static extern bool IsWindowVisible(nint hWnd);

    private const int GWL_STYLE = -16;
    private const int GWL_EXSTYLE = -20;
    private const int WS_EX_TOPMOST = 0x00000008;
    private const int WS_EX_TOOLWINDOW = 0x00000080;
    private const int WS_CHILD = 0x40000000;
    public delegate bool EnumWindowsProc(nint hWnd, nint lParam);

    /// <summary>
    /// Check if the windows has the flag topmost set and returns the result.
    /// Returns true if WS_EX_TOPMOST is found in extended style of the window. 
    /// </summary>
    /// <param name="hWnd"> A handle to the window</param>
    public static bool IsWindowTopMost(nint hWnd)
    {
        // GetWindowLong returns the raw style bits; a handle that is not valid gives 0, which
        // reads as not topmost.
        int exStyle = GetWindowLong(hWnd, GWL_EXSTYLE);
        return (exStyle & WS_EX_TOPMOST) == WS_EX_TOPMOST;
    }

    /// <summary>
    /// Enumerates the application's windows and checks whether any of them is TopMost. 
    /// Returns true if any TopMost windows were found. 
    /// </summary>
    public static bool AnyTopMostWindowFound()
    {
        // Stays false unless the callback finds a matching window, so a failed enumeration leaves
        // new dialogs not topmost.
        bool topMost = false;
        var me = Process.GetCurrentProcess();
        if (me == null) 
            return topMost;
        EnumWindows((hWnd, lParam) =>
        {
            // Only windows of this process count; topmost windows from other applications must not
            // push the dialog above everything.
            GetWindowThreadProcessId(hWnd, out int pid);
                //check that the window is visible and in the same process 
                if (me.Id == pid && IsWindowVisible(hWnd) && IsWindowTopMost(hWnd))
            {
                topMost = true;
                // Returning false from the callback ends EnumWindows early, since one hit settles
                // the result.
                return false; //stop the enumeration
            }

            //else continue the enumeration
            return true;            
        }, IntPtr.Zero);
        return topMost;
    }

    /// <summary>
    /// Returns default WelvidexIconPath
    /// </summary>
    protected static string WelvidexIconPath => "pack://application:,,,/resourcesGui;component/WelvidexLicenseWizard/Images/Welvidex.ico";

    /// <summary>
    /// LicenseBaseWindow constructor - set up features of the current window
    /// </summary>
    public LicenseBaseWindow()
    {
        ShowInTaskbar = true;
        SizeToContent = SizeToContent.WidthAndHeight;
        AllowsTransparency = false;
        ResizeMode = ResizeMode.NoResize;
        // The pack URI needs the resourcesGui assembly loaded with this icon as a resource, or the
        // constructor throws.
        Icon = new BitmapImage(new Uri(WelvidexIconPath));
        Background = new SolidColorBrush(Color.FromRgb(240, 240, 240));
        Closing += OnClosing;

        // Both coordinates must be known; with only one set the window falls back to screen
        // centre.
        if (lastWindowLeft.HasValue && lastWindowTop.HasValue)
        {
            Left = lastWindowLeft.Value;
            Top = lastWindowTop.Value;
        }
        else
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        // The dialog matches any visible topmost window of this process, so it is not hidden
        // behind it. This runs in the constructor, before the new window has its own handle.
        Topmost = AnyTopMostWindowFound();
    }

    /// <summary>
    /// Sets the main window of the current process as owner when it is in the taskbar.
    /// Returns true if the owner was set.
    /// </summary>
    private bool TrySetOwner()
    {
        // Uses the process main window as owner only when it appears in the taskbar, so the dialog
        // is not tied to a tool or child window.
        var me = Process.GetCurrentProcess();

        if (me != null)
        {
            if (me != null)
            {
                var mainWindow = me.MainWindowHandle;
                if (mainWindow != IntPtr.Zero && IsWindowInTaskBar(mainWindow))
                {
                    new System.Windows.Interop.WindowInteropHelper(this).Owner = mainWindow;
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Checks if window is in taskbar 
    /// </summary>
    private bool IsWindowInTaskBar(nint hwnd)
    {
        // A window counts as in the taskbar unless it is a tool window or a child window; other
        // styles are not checked.
        int style = GetWindowLong(hwnd, GWL_STYLE);
        int exStyle = GetWindowLong(hwnd, GWL_EXSTYLE);

        //skip the windows with WS_EX_TOOLWINDOW extended style
        //A floating toolbar should have the WS_EX_TOOLWINDOW window style;
        //it should not have the WS_EX_APPWINDOW style.
        //https://docs.microsoft.com/en-us/windows/win32/winmsg/extended-window-styles
        if ((exStyle & WS_EX_TOOLWINDOW) != 0)
            return false;

        //skip the windows with WS_CHILD style
        if ((style & WS_CHILD) != 0)
            return false;

        //window is in taskbar
        return true;
    }

    protected virtual void OnClosing(object sender, CancelEventArgs e)
    {
        // Saved on every close, including a cancelled one, so the next license window reuses this
        // position.
        lastWindowLeft = Left;
        lastWindowTop = Top;
    }
}
