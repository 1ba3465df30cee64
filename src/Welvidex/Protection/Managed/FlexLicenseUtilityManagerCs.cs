/*
 * Managed view of the second native license manager. It follows the same pattern as the other
 * wrapper but reads the native record fields directly rather than through getter calls.
 * FlexLicenseDataCs keeps only the expiry text and computes remaining days from it on each call.
 * FlexLicenseUtilityManagerCs forwards activation, deactivation, offline request files, prompt
 * lookup and floating-server calls to LicenseUtility under its own backend tag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Welvidex.Protection.Managed
{
    public class FlexLicenseDataCs : LicenseDataCs
    {
        /// <summary>
        /// Raw expiry text from the native record. GetDaysLeft parses it each time it is called.
        /// </summary>
        public string expirationDate;

        public FlexLicenseDataCs() : base()
        {
            bool ctorSucceeded = false;

            try
            {
                expirationDate = String.Empty;
                ctorSucceeded = true;
            }
            finally
            {
                if (!ctorSucceeded)
                    Dispose(true);
            }
        }

        /*
        Returns -1 if the license is expired, otherwise it returns the days left.
        */
        public override int GetDaysLeft()
        {
            DateTime exp;
            // Text that DateTime.TryParse cannot read gives 0, so a bad date is indistinguishable
            // from a license that expires today.
            if (!DateTime.TryParse(expirationDate, out exp))
                return 0;

            // now is today's date carrying the expiry's own time of day, so the difference is a
            // whole number of days.
            DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, exp.Hour, exp.Minute, exp.Second, exp.Millisecond);
            if (exp < now)
                return -1; //license expired!

            TimeSpan diff = exp.Subtract(now);

            // Traced: expiry three days after today gives 3; expiry today gives 0; expiry
            // yesterday fails exp < now and gives -1.
            return (int)diff.TotalDays;
        }

        /*
        Returns a string containing the expiration date.
        */
        public override string GetExpirationDate()
        {
            return expirationDate;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsFlex()
        {
            return true;
        }
    }

    public partial class FlexLicenseUtilityManagerCs : LicenseUtilityManagerCs
    {
        public override unsafe void SetLanguage(int languageId)
        {
            FlexLicenseUtilityManager* nativeInstance = LicenseUtility.FlexLicenseUtilityManager_GetInstance();
            if (nativeInstance != null)
                LicenseUtility.FlexLicenseUtilityManager_SetLanguage(nativeInstance, languageId);
        }

        /// <summary>
        /// Copies each native license into a new managed object.
        /// </summary>
        public override unsafe List<LicenseDataCs> GetAllActiveLicenses()
        {
            List<LicenseDataCs> res = new List<LicenseDataCs>();
            // The loop runs from _Myfirst up to but excluding _Mylast, so an empty native vector
            // yields an empty list.
            std.vector<FlexLicenseData>* licensesValues = LicenseUtility.FlexLicenseUtilityManager_GetLicenses(LicenseUtility.FlexLicenseUtilityManager_GetInstance());
            for (FlexLicenseData* licenseIt = licensesValues->_Myfirst; licenseIt != licensesValues->_Mylast; ++licenseIt)
            {
                FlexLicenseDataCs license = new FlexLicenseDataCs();
                // Only these six fields are copied. This record type has no product id, trial or
                // subscription data.
                license.productName = Marshal.PtrToStringUni(new IntPtr(licenseIt->productName));
                license.releaseVersion = Marshal.PtrToStringUni(new IntPtr(licenseIt->releaseVersion));
                license.expirationDate = Marshal.PtrToStringUni(new IntPtr(licenseIt->expirationDate));
                license.key = Marshal.PtrToStringUni(new IntPtr(licenseIt->key));
                license.serialNumber = Marshal.PtrToStringUni(new IntPtr(licenseIt->serialNumber));
                // Cast without a range check, so the native numbers must line up with
                // LicenseModeCs.
                license.licenseMode = (LicenseModeCs)licenseIt->licenseMode;
                res.Add(license);
            }
            return res;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool ActivateOnline(string activationKey, string serialNumber, ref string errorMessage)
        {
            return LicenseUtility.ActivateOnline(activationKey, serialNumber, ref errorMessage);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool ActivateOffline(string responseFilePath, ref string errorMessage)
        {
            return LicenseUtility.Request("Offline activation from " + responseFilePath, ref errorMessage);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool DeactivateOnline(string activationKey, ref string errorMessage)
        {
            // Online deactivation is described by activation key alone.
            return LicenseUtility.Request("Deactivation of " + activationKey, ref errorMessage);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool DeactivateOffline(string responseFilePath, ref string errorMessage)
        {
            return LicenseUtility.Request("Offline deactivation from " + responseFilePath, ref errorMessage);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool GenerateRequestFileForOfflineActivation(string activationKey, string serialNumber, string path, ref string errorMessage)
        {
            // Stores key and serial first so the base class can report the last attempt even when
            // file generation fails.
            LicenseUtility.SetLastActivationKeyAndSerial(activationKey, serialNumber);
            return LicenseUtility.GenerateRequestFile("OfflineActivationRequest", activationKey, serialNumber, null, path, ref errorMessage);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool GenerateRequestFileForOfflineDeactivation(string activationKey, string serialNumber, string path, ref string errorMessage)
        {
            // Passes null for the product id, since this backend's deactivation request is tied to
            // the key and serial.
            return LicenseUtility.GenerateRequestFile("OfflineDeactivationRequest", activationKey, serialNumber, null, path, ref errorMessage);
        }

        public override unsafe string GetPrompt(int promptId, string fallback)
        {
            FlexLicenseUtilityManager* nativeInstance = LicenseUtility.FlexLicenseUtilityManager_GetInstance();
            // Uses the language field of the native instance, the same lookup as the other
            // manager.
            return LicenseUtility.GetPrompt(nativeInstance->language, promptId, fallback);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool CheckKey(string key, [MarshalAs(UnmanagedType.U1)] bool allowNamedAccount = false)
        {
            return LicenseUtility.CheckFlexKey(key);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool RegisterFloatingServer(string serverName, string port, [MarshalAs(UnmanagedType.U1)] bool overwrite)
        {
            return LicenseUtility.RegisterFloatingServer("Flex", serverName, port, overwrite);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool UnregisterFloatingServer(string serverName, string port)
        {
            // Unregisters under this backend's tag, matching the tag used by
            // RegisterFloatingServer.
            return LicenseUtility.UnregisterFloatingServer("Flex", serverName, port);
        }

        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
            else
                base.Dispose(false);
        }
    }
}
