/*
 * Wraps a native singleton license manager for managed callers. Each call fetches the native
 * instance again, and the list queries copy every record of the returned native vector into a new
 * CryptlexLicenseDataCs or NamedUserLicenseDataCs. Activation, deactivation, offline request
 * files, floating-server registration and named-user authentication are passed through to
 * LicenseUtility functions, several of them as one LicenseUtility.Request call carrying a
 * descriptive text. No native pointer is kept between calls, so there is no setup order.
 * Generating an offline activation request also records the key and serial that the base class's
 * GetLastActivationKeyAndSerial reads back.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using resourcesGui.WelvidexLicenseWizard;

namespace Welvidex.Protection.Managed
{
    /// <summary>
    /// One license record copied out of native memory. It adds product id, version name, remaining
    /// days, expiry text and the subscription and trial flags to the fields shared with the other
    /// backend.
    /// </summary>
    public class CryptlexLicenseDataCs : LicenseDataCs
    {
        public string productId;
        public string productVersionName;
        /// <summary>
        /// Remaining days exactly as the native record reports them. GetDaysLeft returns this value
        /// unchanged instead of computing it from expirationDate.
        /// </summary>
        public int daysLeft;
        public string expirationDate;

        public bool desktopSubscription;

        public bool trial;

        public CryptlexLicenseDataCs() : base()
        {
            // If any assignment below throws, the finally block runs Dispose(true) on the partly
            // built object before the exception leaves the constructor.
            bool ctorSucceeded = false;

            try
            {
                productId = String.Empty;
                productVersionName = String.Empty;

                daysLeft = 0;
                expirationDate = String.Empty;

                desktopSubscription = false;

                trial = false;

                ctorSucceeded = true;
            }
            finally
            {
                if (!ctorSucceeded)
                    Dispose(true);
            }
        }

        public override int GetDaysLeft()
        {
            return daysLeft;
        }

        public override string GetExpirationDate()
        {
            return expirationDate;
        }
   
        /// <summary>
        /// U1 marshals the bool as a single byte. Returning true lets a caller holding a
        /// LicenseDataCs tell which backend produced the record without a type test.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsCryptlex()
        {
            return true;
        }
    }

    /// <summary>
    /// Named-user variant of the record. The only addition is the active flag, which
    /// GetNamedUserLicenses copies from the native record.
    /// </summary>
    public class NamedUserLicenseDataCs : CryptlexLicenseDataCs
    {
        public bool active;
        public NamedUserLicenseDataCs() : base()
        {
            bool ctorSucceeded = false;

            try
            {
                active = false;
                ctorSucceeded = true;
            }
            finally
            {
                // Same guard as the base constructor: a throw during field setup disposes the
                // object before the exception propagates.
                if (!ctorSucceeded)
                    Dispose(true);
            }
        }
    }

    public partial class CryptlexLicenseUtilityManagerCs : LicenseUtilityManagerCs
    {
        public override unsafe List<LicenseDataCs> GetAllActiveLicenses()
        {
            List<LicenseDataCs> res = new List<LicenseDataCs>();
            // When no native instance exists, the method returns an empty list, never null.
            CryptlexLicenseUtilityManager* nativeInstance = LicenseUtility.CryptlexLicenseUtilityManager_GetInstance();
            if (nativeInstance != null)
            {
                // The vector is owned by the native side. _Myfirst and _Mylast are its begin and
                // one-past-last pointers, so an empty vector has them equal.
                std.vector<CryptlexLicenseData>* licensesValues = LicenseUtility.CryptlexLicenseUtilityManager_GetLicenses(nativeInstance);
                CryptlexLicenseData* licenseIt = licensesValues->_Myfirst;
                CryptlexLicenseData* licenseEnd = licensesValues->_Mylast;

                // This guard keeps the do-while body from running on an empty vector. With it, the
                // loop behaves like a plain for loop over the range.
                if (licenseIt != licenseEnd)
                {
                    do
                    {
                        CryptlexLicenseDataCs license = new CryptlexLicenseDataCs();

                        // Each UTF-16 native string is copied into a new managed string. A null
                        // native pointer yields a null field, replacing the String.Empty default.
                        license.productId = Marshal.PtrToStringUni(new IntPtr(licenseIt->GetproductId()));
                        license.productName = Marshal.PtrToStringUni(new IntPtr(licenseIt->GetproductName()));
                        license.productVersionName = Marshal.PtrToStringUni(new IntPtr(licenseIt->GetproductVersionName()));
                        license.releaseVersion = Marshal.PtrToStringUni(new IntPtr(licenseIt->GetreleaseVersion()));
                        // The native mode number is cast without checking, so the numeric values
                        // must match LicenseModeCs member for member.
                        license.licenseMode = (LicenseModeCs)(licenseIt->GetlicenseMode());
                        license.desktopSubscription = licenseIt->GetdesktopSubscription();
                        license.trial = licenseIt->Gettrial();
                        license.daysLeft = licenseIt->GetdaysLeft();
                        license.expirationDate = Marshal.PtrToStringUni(new IntPtr(licenseIt->GetexpirationDate()));
                        license.key = Marshal.PtrToStringUni(new IntPtr(licenseIt->Getkey()));
                        license.serialNumber = Marshal.PtrToStringUni(new IntPtr(licenseIt->GetserialNumber()));

                        res.Add(license);

                        // Pointer increment moves by one native record size. For example, a vector
                        // of three records gives three iterations and three list entries.
                        ++licenseIt;
                    } while (licenseIt != licenseEnd);
                }
            }

            return res;
        }

        public override unsafe void SetLanguage(int languageId)
        {
            // Does nothing when no native instance exists, so the language is not remembered for a
            // later instance.
            CryptlexLicenseUtilityManager* nativeInstance = LicenseUtility.CryptlexLicenseUtilityManager_GetInstance();
            if (nativeInstance != null)
                LicenseUtility.CryptlexLicenseUtilityManager_SetLanguage(nativeInstance, languageId);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsAuthenticated()
        {
            int ret = 0;
            CryptlexLicenseUtilityManager* nativeInstance = LicenseUtility.CryptlexLicenseUtilityManager_GetInstance();
            // Yields false when there is no native instance as well as when the native check says
            // not authenticated.
            if (nativeInstance != null && LicenseUtility.CryptlexLicenseUtilityManager_IsAuthenticated(nativeInstance))
                ret = 1;
            // Keeps this managed object reachable until the native call has returned.
            System.GC.KeepAlive(this);
            return (ret != 0);
        }

        public unsafe List<NamedUserLicenseDataCs> GetNamedUserLicenses()
        {
            List<NamedUserLicenseDataCs> res = new List<NamedUserLicenseDataCs>();
            CryptlexLicenseUtilityManager* nativeInstance = LicenseUtility.CryptlexLicenseUtilityManager_GetInstance();
            if (nativeInstance != null)
            {
                // Same walk as GetAllActiveLicenses, over the named-user vector, with the active
                // flag copied as well.
                std.vector<NamedUserCryptlexLicenseData>* licensesValues = LicenseUtility.CryptlexLicenseUtilityManager_GetNamedUserLicenses(nativeInstance);
                NamedUserCryptlexLicenseData* licenseIt = licensesValues->_Myfirst;
                NamedUserCryptlexLicenseData* licenseEnd = licensesValues->_Mylast;
                if (licenseIt != licenseEnd)
                {
                    do
                    {
                        NamedUserLicenseDataCs license = new NamedUserLicenseDataCs();

                        license.productId = Marshal.PtrToStringUni(new IntPtr(licenseIt->GetproductId()));
                        license.productName = Marshal.PtrToStringUni(new IntPtr(licenseIt->GetproductName()));
                        license.productVersionName = Marshal.PtrToStringUni(new IntPtr(licenseIt->GetproductVersionName()));
                        license.releaseVersion = Marshal.PtrToStringUni(new IntPtr(licenseIt->GetreleaseVersion()));
                        license.licenseMode = (LicenseModeCs)(licenseIt->GetlicenseMode());
                        license.desktopSubscription = licenseIt->GetdesktopSubscription();
                        license.trial = licenseIt->Gettrial();
                        license.daysLeft = licenseIt->GetdaysLeft();
                        license.expirationDate = Marshal.PtrToStringUni(new IntPtr(licenseIt->GetexpirationDate()));
                        license.key = Marshal.PtrToStringUni(new IntPtr(licenseIt->Getkey()));
                        license.serialNumber = Marshal.PtrToStringUni(new IntPtr(licenseIt->GetserialNumber()));
                        license.active = licenseIt->Getactive();
                        res.Add(license);

                        ++licenseIt;
                    } while (licenseIt != licenseEnd);
                }
            }

            return res;

        }

        public static int GetLifetimeDaysLeft()
        {
            // Static pass-through. It needs no manager object and makes no instance check on the
            // managed side.
            return LicenseUtility.CryptlexLicenseUtilityManager_GetLifetimeDaysLeft();
        }

        public static CryptlexServerStateCs GetCryptlexServerState([MarshalAs(UnmanagedType.U1)]bool update)
        {
            // The update flag is forwarded as a one-byte bool. The native call decides whether to
            // refresh the state or report the stored one.
            return LicenseUtility.CryptlexLicenseUtilityManager_GetCryptlexServerState(update);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool ActivateOnline(string activationKey, string serialNumber, ref string errorMessage)
        {
            // Result and errorMessage come straight from LicenseUtility.ActivateOnline.
            return LicenseUtility.ActivateOnline(activationKey, serialNumber, ref errorMessage);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool ActivateOffline(string responseFilePath, ref string errorMessage)
        {
            // The response file path is only placed inside the request text. The true/false result
            // and errorMessage are whatever LicenseUtility.Request reports.
            return LicenseUtility.Request("Offline activation from " + responseFilePath, ref errorMessage);
        }

        /// <summary>
        /// Fills message with the date before which the license cannot be returned when the
        /// response is valid.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool ValidateOfflineResponse(string responseFilePath, ref string message)
        {
            return LicenseUtility.Request("Validation of the offline response " + responseFilePath, ref message);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Deactivate(string productId, ref string errorMessage)
        {
            // The product id identifies what is deactivated. Unlike the activation calls, no key
            // or serial is sent.
            return LicenseUtility.Request("Deactivation of product " + productId, ref errorMessage);
        }

        public void GenerateRequestFileForOfflineActivation(string activationKey, string serialNumber, string path)
        {
            string error = null;
            // Key and serial are stored before the file is generated, so
            // GetLastActivationKeyAndSerial returns them even if generation fails. Any generation
            // error text goes to a local and is not returned.
            LicenseUtility.SetLastActivationKeyAndSerial(activationKey, serialNumber);
            LicenseUtility.GenerateRequestFile("OfflineActivationRequest", activationKey, serialNumber, null, path, ref error);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool GenerateRequestFileForOfflineDeactivation(string activationKey, string serialNumber, string path, string productId, ref string errorMessage)
        {
            // The product id is forwarded here, while the other manager type passes null in the
            // same position.
            return LicenseUtility.GenerateRequestFile("OfflineDeactivationRequest", activationKey, serialNumber, productId, path, ref errorMessage);
        }

        public override unsafe string GetPrompt(int promptId, string fallback)
        {
            CryptlexLicenseUtilityManager* nativeInstance = LicenseUtility.CryptlexLicenseUtilityManager_GetInstance();
            // The prompt is looked up in the language stored on the native instance. fallback is
            // handed over for the lookup to use.
            return LicenseUtility.GetPrompt(nativeInstance->language, promptId, fallback);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool CheckKey(string key, [MarshalAs(UnmanagedType.U1)] bool allowNamedAccount = false)
        {
            return LicenseUtility.CheckCryptlexKey(key);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool RegisterFloatingServer(string serverName, string port, [MarshalAs(UnmanagedType.U1)] bool overwrite)
        {
            // The fixed backend tag tells the shared LicenseUtility routine which backend the
            // server entry belongs to.
            return LicenseUtility.RegisterFloatingServer("Cryptlex", serverName, port, overwrite);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool UnregisterFloatingServer(string serverName, string port)
        {
            return LicenseUtility.UnregisterFloatingServer("Cryptlex", serverName, port);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Authenticate(string user, string password, ref string message)
        {
            return LicenseUtility.Authenticate(user, password, ref message);
        }

        public string GetAuthenticatedUserName()
        {
            return LicenseUtility.GetAuthenticatedUserName();
        }

        /// <summary>
        /// No password is kept on this machine.
        /// </summary>
        public string GetPass()
        {
            return String.Empty;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetExistingUser(ref string user)
        {
            // Reads the stored "NamedUser" setting. When it is null, the method returns false and
            // leaves user unchanged.
            string existingUser = LicenseUtility.GetSetting("NamedUser");
            if (existingUser == null)
                return false;
            user = existingUser;
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool CleanupExistingAuthentication(ref string message)
        {
            return LicenseUtility.CleanupExistingAuthentication(ref message);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool ActivateNamedUserLicense(string productId, ref string message)
        {
            // Activation is requested by product id only, with the outcome reported through
            // message.
            return LicenseUtility.Request("Activation of the named-user license " + productId, ref message);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool DeactivateNamedUserLicense(string productId, ref string message)
        {
            return LicenseUtility.Request("Deactivation of the named-user license " + productId, ref message);
        }

        #region IDisposable Members

        /// <summary>
        /// Nothing of its own is released. Both branches end in base.Dispose with the same flag.
        /// </summary>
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

        #endregion
    }
}
