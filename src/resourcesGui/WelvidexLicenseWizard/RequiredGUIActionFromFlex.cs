namespace resourcesGui.WelvidexLicenseWizard {
    /// <summary>
    /// Specifies the action required from the GUI based on the current license state.
    /// </summary>
    public enum RequiredGUIActionFromFlex {
        /// <summary>
        /// None means the GUI takes no licensing step; explicit values keep integers stable across
        /// callers.
        /// </summary>
        None = 0,
        StartWizard = 1,
        ActivateStandalone = 2,
        ActivateNetwork = 3,
        RequestEvaluation = 4,
        RequestTrial = 5,
        RequestLicense = 6
    }
}
