namespace Welvidex.Protection.Managed;

public class CloudFloatingLicenseDataCs : CryptlexLicenseDataCs
{
	public bool enabled;

	public bool active;

	public bool fetched;

	public CloudFloatingLicenseDataCs()
	{
		bool constructed = false;
		try
		{
			enabled = true;
			active = false;
			fetched = true;
			constructed = true;
		}
		finally
		{
			// If construction fails part way, the base data is disposed so the half-built object
			// holds nothing.
			if (!constructed)
			{
				base.Dispose(true);
			}
		}
	}
}
