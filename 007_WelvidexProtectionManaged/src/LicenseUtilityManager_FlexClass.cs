using System;
using System.Runtime.InteropServices;

namespace Welvidex.Protection.Managed
{
    /// <summary>
    /// License record whose days left are computed from the stored expiration text.
    /// </summary>
    public class FlexLicenseDataCs : LicenseDataCs
    {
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
            // Unparsable or empty dates give 0, which is distinct from -1 for expired.
            if (!DateTime.TryParse(expirationDate, out exp))
                return 0;

            // Today's date is given the expiry's time of day so the difference counts whole days
            // only.
            DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, exp.Hour, exp.Minute, exp.Second, exp.Millisecond);
            if (exp < now)
                return -1; //license expired!

            TimeSpan diff = exp.Subtract(now);

            // Truncates toward zero; expiring on 10 June checked on 7 June gives 3, and expiring
            // today gives 0.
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
