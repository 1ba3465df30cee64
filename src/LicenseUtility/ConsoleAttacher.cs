using System.Runtime.InteropServices;

namespace LicenseUtility
{
    /// <summary>
    /// Class used for explicitly attaching a console window (cmd) to a WPF App.
    /// As per the MSDN Documentation, by default, later versions of WinForms and WPF apps 
    /// have no console because they are WINDOWS (GUI) applications and not CONSOLE apps.
    /// </summary>
    internal static class ConsoleAttacher
    {
        /// <summary>
        /// Tells AttachConsole to use the console of the parent process, such as the cmd window
        /// that launched the tool.
        /// </summary>
        private const int ATTACH_PARENT_PROCESS = -1;

        [DllImport("kernel32.dll")]
        static extern bool AttachConsole(int processId);
        [DllImport("kernel32.dll")]
        static extern bool FreeConsole();

        public static void Attach()
        {
            // The result is ignored; when there is no parent console, console output is simply
            // lost.
            // Only Windows has kernel32; elsewhere the process already writes to its console.
            if (System.Environment.OSVersion.Platform == System.PlatformID.Win32NT)
                AttachConsole(ATTACH_PARENT_PROCESS);
        }
    }
}
