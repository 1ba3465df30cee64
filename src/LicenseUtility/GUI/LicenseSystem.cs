/*
 * Lists license systems, with Unknown alongside Cryptlex and Flex.
 */
namespace LicenseUtility.GUI
{
    public enum LicenseSystem
    {
        Unknown,
        Cryptlex,
        Flex
    }
}
