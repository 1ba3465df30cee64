namespace resourcesGui.WelvidexLicenseWizard
{
    /// <summary>
    /// Token ids passed to ILicenseWrapperManager.GetToken.
    /// </summary>
    public static class TokenID
    {
        public const int TOKEN_PACKAGE_NAME = 0;
        public const int TOKEN_PACKAGE_VERSION = 1;
        public const int TOKEN_LINK_WELVIDEX_WORLD = 2;
    }
}
