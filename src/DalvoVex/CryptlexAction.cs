/*
 * Names two license actions: deactivating a license, and checking whether it is activated.
 */
namespace DalvoVex
{
    public enum CryptlexAction
    {
        DeactivateLicense, IsLicenseActivated
    }
}
