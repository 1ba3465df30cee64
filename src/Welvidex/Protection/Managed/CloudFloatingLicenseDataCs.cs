/*
 * Extends the base license data with three flags for a cloud floating license.
 */
namespace Welvidex.Protection.Managed;

public class CloudFloatingLicenseDataCs : CryptlexLicenseDataCs
{
	public bool enabled;

	public bool active;

	public bool fetched;

	public CloudFloatingLicenseDataCs()
	{
		bool ctorSucceeded = false;
		try
		{
			enabled = true;
			active = false;
			fetched = true;
			ctorSucceeded = true;
		}
		finally
		{
			// The base is disposed only if an exception left the flag assignments unfinished.
			if (!ctorSucceeded)
			{
				base.Dispose(true);
			}
		}
	}
}
