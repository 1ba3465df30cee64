/*
 * Abstract contract shared by both license manager wrappers: listing licenses, online and offline
 * activation, language and prompts, key checks and floating-server registration.
 * GetLastActivationKeyAndSerial is static and reads back the key and serial that the subclasses
 * store when they generate an offline activation request.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System;
namespace Welvidex.Protection.Managed
{
    public abstract class LicenseUtilityManagerCs : IDisposable
    {
        public abstract List<LicenseDataCs> GetAllActiveLicenses();
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool ActivateOnline(string activationKey, string serialNumber, ref string errorMessage);
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool ActivateOffline(string responseFilePath, ref string errorMessage);
        public abstract void SetLanguage(int languageId);
        public abstract string GetPrompt(int promptId, string fallback);
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool CheckKey(string key, [MarshalAs(UnmanagedType.U1)]bool allowNamedAccount = false);
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool RegisterFloatingServer(string serverName, string port, [MarshalAs(UnmanagedType.U1)]bool overwrite);
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool UnregisterFloatingServer(string serverName, string port);

        public LicenseUtilityManagerCs()
        {
        }

        /// <summary>
        /// The key and serial number of the last activation attempt; false when none was made.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool GetLastActivationKeyAndSerial(ref string activationKey, ref string serialNumber)
        {
            // Both values are passed by reference and filled by LicenseUtility. The bool result
            // comes from the same call.
            return LicenseUtility.GetLastActivationKeyAndSerial(ref activationKey, ref serialNumber);
        }

        #region IDisposable Members

        /// <summary>
        /// Empty hook that the subclasses override. They chain back to it through base.Dispose.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        public void Dispose()
        {
            // The virtual overload runs first, then the runtime is told not to finalize this
            // object.
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);
        }

        #endregion
    }
}
