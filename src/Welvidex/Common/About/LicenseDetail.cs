/*
 * Plain data types: one pairs a feature name with an integer version, and the other describes a
 * licensed feature, returning "-" from its expiration date and serial number getters whenever the
 * stored string is empty.
 */
namespace Welvidex.Common.About
{
	public class pairFeatureInfo
	{
		public string featureName;
		public int iVersionFeature;
	}

	public class LicenseDetail
	{
		public string Feature { get; set; }

		private string expirationDate = string.Empty;
		public string ExpirationDate
		{
			get
			{
				return expirationDate.Length > 0 ? expirationDate : "-";
			}
			set
			{
				expirationDate = value;
			}
		}

		private string serialNumber = string.Empty;
		public string SerialNumber
		{
			get
			{
				return serialNumber.Length > 0 ? serialNumber : "-";
			}
			set
			{
				serialNumber = value;
			}
		}

		public string LicenseProductName { get; set; }
	}
}
