namespace resourcesGui.WelvidexLicenseWizard
{
    public static class LicenseGUIManager
    {
        /// <summary>
        /// Translates through the host's license manager; without one the fallback is returned.
        /// </summary>
        public static string Translate(ILicenseWrapperManager licenseManager, TranslatableStringIds stringId, string fallback = "")
        {
            return licenseManager?.Translate((int)stringId, fallback) ?? fallback;
        }
    }
}
