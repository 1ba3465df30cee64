/*
 * Abstract base for one license record. It holds the fields common to both native backends,
 * defaulted to empty strings and LicenseModeCs.NoLic, and leaves remaining days and expiry text to
 * subclasses. IsCryptlex and IsFlex both return false here, and each subclass overrides one of
 * them to mark itself. Dispose(bool) has no work of its own and is the hook that subclasses
 * override.
 */
using System;
using System.Runtime.InteropServices;
namespace Welvidex.Protection.Managed
{
    public abstract class LicenseDataCs : IDisposable
    {
        public string productName;
        public string key;
        public string serialNumber;
        /// <summary>
        /// Starts as NoLic and is overwritten by the cast native mode when a manager fills the
        /// record.
        /// </summary>
        public LicenseModeCs licenseMode;

        public string releaseVersion;

        /*
        Returns -1 if the license is expired, otherwise it returns the days left.
        */
        public abstract int GetDaysLeft();
        /*
        Returns a string containing the expiration date.
        */
        public abstract string GetExpirationDate();
        
        public LicenseDataCs()
        {
            productName = String.Empty;
            key = String.Empty;
            serialNumber = String.Empty;
            licenseMode = LicenseModeCs.NoLic;
            releaseVersion = String.Empty;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool IsCryptlex()
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool IsFlex()
        {
            return false;
        }

        #region IDisposable Members

        /// <summary>
        /// Empty hook. The subclass constructors call it with true when their field setup throws.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);
            // Keeps the object reachable until SuppressFinalize and the Dispose chain have
            // finished.
            System.GC.KeepAlive(this);
        }

        #endregion
    }
}
