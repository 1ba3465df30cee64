namespace LicenseUtility.GUI
{
    /// <summary>
    /// Which licenses the license manager page lists.
    /// </summary>
    public enum LicenseListType
    {
        Standard,
        NamedUser
    }
}
