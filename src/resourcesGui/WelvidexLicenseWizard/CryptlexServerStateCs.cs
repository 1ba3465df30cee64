namespace resourcesGui.WelvidexLicenseWizard {
    /// <summary>
    /// Represents the state of the Cryptlex on-premise server.
    /// </summary>
    public enum CryptlexServerStateCs {
        /// <summary>
        /// The server state is unknown or cannot be determined.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The server is active and healthy.
        /// </summary>
        Healthy = 1,

        /// <summary>
        /// The server is unreachable or not responding.
        /// </summary>
        Unreachable = 2
    }
}
