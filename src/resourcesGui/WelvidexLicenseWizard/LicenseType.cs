namespace resourcesGui.WelvidexLicenseWizard {
    /// <summary>
    /// Represents the type of license an application can have from Cryptlex.
    /// </summary>
    public enum LicenseType {
        /// <summary>
        /// Values are explicit so stored or exchanged integers keep their meaning if members are
        /// reordered.
        /// </summary>
        Standalone = 0,
        Network = 1,
        Trial = 2,
        Evaluation = 3,
        NamedUser = 4,
        NotSet = -1
    };
}
