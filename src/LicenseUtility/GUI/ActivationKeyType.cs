/*
 * Lists the kinds of activation key; online activation keeps CrazyKey when no license manager
 * accepts the key.
 */
namespace LicenseUtility.GUI
{
    public enum ActivationKeyType
    {
        CrazyKey,
        CryptlexKey,
        FlexKey
    }
}
