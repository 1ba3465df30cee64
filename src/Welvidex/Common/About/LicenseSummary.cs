/*
 * Describes one license summary entry whose ProductName falls back to the LicenseProductName of
 * the first matching Parent.DetailItems entry, then to "-".
 */
using System;
using System.Linq;

namespace Welvidex.Common.About
{
	public class LicenseSummary
	{
		public AboutWndDataContext Parent { get; set; }

		private string productName;
		public string ProductName
		{
			get
			{
				// An explicitly set name wins; otherwise Parent must be set, since it is read
				// without a null check.
				return productName
					?? Parent.DetailItems.FirstOrDefault(x => x.SerialNumber == SerialNumber)?.LicenseProductName
					?? "-"
					;
			}
			set { productName = value; }
		}
		public string SerialNumber { get; set; }
		public string Type { get; set; }
		public string TypeServer { get; set; }
		public string ExpirationDate { get; set; }
		public string DaysLeft { get; set; }
	}
}
