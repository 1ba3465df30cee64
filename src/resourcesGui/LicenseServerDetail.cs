namespace resourcesGui
{
    /// <summary>
    /// One license of a license server, as a host's IGatherData lists them.
    /// </summary>
    public class LicenseServerDetail
    {
    }
}
