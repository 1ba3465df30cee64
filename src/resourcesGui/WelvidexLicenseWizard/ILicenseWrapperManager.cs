using System.Collections.Generic;

namespace resourcesGui.WelvidexLicenseWizard {
    /// <summary>
    /// Interface for managing license operations, including activation, validation, and server configuration.
    /// </summary>
    public interface ILicenseWrapperManager {
        /// <summary>
        /// Activates a license using the provided activation key and serial number online.
        /// </summary>
        /// <param name="activationKey">The license activation key.</param>
        /// <param name="serialNumber">The license serial number.</param>
        /// <param name="errorMessage">Outputs an error message if activation fails.</param>
        /// <param name="errorId">Outputs a numeric error ID if activation fails.</param>
        /// <returns>True if activation succeeds; otherwise, false.</returns>
        bool ActivateLicenseOnline(string activationKey, string serialNumber, ref string errorMessage, ref int errorId);

        /// <summary>
        /// Activates a license using an offline response file.
        /// </summary>
        /// <param name="responseFilePath">The file path containing the offline activation response.</param>
        /// <param name="errorMessage">Outputs an error message if activation fails.</param>
        /// <param name="errorId">Outputs a numeric error ID if activation fails.</param>
        /// <returns>True if offline activation succeeds; otherwise, false.</returns>
        bool ActivateLicenseOffline(string responseFilePath, ref string errorMessage, ref int errorId);

        /// <summary>
        /// Generates a request file required for offline license activation.
        /// </summary>
        /// <param name="activationKey">The license activation key.</param>
        /// <param name="serialNumber">The license serial number.</param>
        /// <param name="requestFilePath">The file path where the request file will be written.</param>
        /// <param name="errorMessage">Outputs an error message if the operation fails.</param>
        /// <returns>True if the request file is successfully generated; otherwise, false.</returns>
        bool GenerateRequestFileForOfflineActivation(string activationKey, string serialNumber, string requestFilePath, ref string errorMessage);

        /// <summary>
        /// Activates a trial license.
        /// </summary>
        /// <param name="errorMessage">Outputs an error message if activation fails.</param>
        /// <returns>True if the trial license is activated successfully; otherwise, false.</returns>
        bool ActivateTrial(ref string errorMessage);

        /// <summary>
        /// Activates a named user license using the provided credentials.
        /// </summary>
        /// <param name="username">The Welvidex ID username.</param>
        /// <param name="password">The Welvidex ID password.</param>
        /// <param name="errorMessage">Outputs an error message if activation fails.</param>
        /// <param name="errorId">Outputs a numeric error ID if activation fails.</param>
        /// <returns>True if the named user license is activated successfully; otherwise, false.</returns>
        bool ActivateNamedUserLicense(string username, string password, ref string errorMessage, ref int errorId);

        /// <summary>
        /// Checks whether the current user is authenticated for a named user license.
        /// </summary>
        /// <returns>True if the user is authenticated; otherwise, false.</returns>
        bool IsAuthenticated();

        /// <summary>
        /// Retrieves the existing logged-in user if a named user license is active.
        /// </summary>
        /// <param name="existingUser">Outputs the username (typically an email) of the logged-in user.</param>
        /// <returns>True if a logged-in user exists; otherwise, false.</returns>
        bool GetExistingUser(out string existingUser);

        /// <summary>
        /// Registers a floating license server by name and port.
        /// </summary>
        /// <param name="server">The server name or IP address.</param>
        /// <param name="port">The server port.</param>
        /// <param name="bOverwrite">If true, overwrites existing server configuration.</param>
        /// <param name="strError">Outputs an error message if registration fails.</param>
        /// <returns>True if the server is registered successfully; otherwise, false.</returns>
        bool RegisterFloatingServer(string server, string port, bool bOverwrite, ref string strError);

        /// <summary>
        /// Checks whether the given activation key is a valid Cryptlex or FlexNet key.
        /// </summary>
        /// <param name="key">The license activation key to check.</param>
        /// <param name="allowNamedAccount">Indicates if named account keys are allowed.</param>
        /// <returns>True if the key is valid for Cryptlex; otherwise, false.</returns>
        bool CheckCryptlexActivationKey(string key, bool allowNamedAccount);

        /// <summary>
        /// Checks whether the given key is a valid FlexNet license key.
        /// </summary>
        /// <param name="key">The license key to validate.</param>
        /// <returns>True if the key is a valid FlexNet key; otherwise, false.</returns>
        bool CheckFlexActivationKey(string key);

        /// <summary>
        /// Verifies whether the specified server port is available for use.
        /// </summary>
        /// <param name="serverPort">The server port to check.</param>
        /// <param name="strError">Outputs an error message if the port is unavailable.</param>
        /// <returns>True if the port is available; otherwise, false.</returns>
        bool CheckServerPort(string serverPort, ref string strError);

        /// <summary>
        /// Translates a string to the current language as defined by the "lx_lng" environment variable.
        /// </summary>
        /// <param name="stringId">The string identifier to translate.</param>
        /// <param name="fallback">The fallback string if no translation is available.</param>
        /// <returns>The translated string corresponding to the given ID.</returns>
        string Translate(int stringId, string fallback);

        /// <summary>
        /// Retrieves a licensing token by its identifier.
        /// </summary>
        /// <param name="tokenId">The token identifier.</param>
        /// <returns>The token value as a string.</returns>
        string GetToken(int tokenId);

        /// <summary>
        /// Launches the Server Assignments webpage in the default system web browser.
        /// </summary>
        void LaunchServerAssignments();

        /// <summary>
        /// Checks if LM_LICENSE_FILE variable is configured.
        /// </summary>
        /// <returns>True if LM_LICENSE_FILE variable is configured; otherwise, false.</returns>
        bool IsLMLicenseConfigured();

        /// <summary>
        /// Checks whether licensing is configured to allow ASR trial licenses.
        /// </summary>
        /// <returns>True if ASR trial licenses are allowed; otherwise, false.</returns>
        bool IsASRTrialAllowed();

        /// <summary>
        /// Retrieves the serial number used during the standalone online activation.
        /// </summary>
        /// <returns>The serial number; returns an empty string if not applicable.</returns>
        string GetCryptlexSerialNumber();

        /// <summary>
        /// Validates an offline activation response file and retrieves its expiration date.
        /// </summary>
        /// <param name="responseFilePath">Path to the response file (*.lic) to validate.</param>
        /// <param name="responseExpirationDate">Outputs the expiration date of the response file.</param>
        /// <returns>True if the file is valid and contains an expiration date; otherwise, false.</returns>
        bool ValidateCryptlexOfflineResponse(string responseFilePath, ref string responseExpirationDate);

        /// <summary>
        /// Retrieves the key and serial number from the last deactivated license, if any.
        /// </summary>
        /// <param name="key">Outputs the activation key of the last deactivated license.</param>
        /// <param name="serial">Outputs the serial number of the last deactivated license.</param>
        /// <returns>True if a valid last deactivated license exists; otherwise, false.</returns>
        bool GetLastActivationKeyAndSerial(ref string key, ref string serial);

        /// <summary>
        /// Checks whether a key is a valid last deactivated Cryptlex key.
        /// </summary>
        /// <param name="key">The license activation key to check.</param>
        /// <returns>True if the key is a valid last deactivated key; otherwise, false.</returns>
        bool IsValidLastDeactivatedKey(string key);

        /// <summary>
        /// Retrieves the on-premise Cryptlex server address as configured in the licensing settings.
        /// </summary>
        /// <returns>The forwarded URL of the Cryptlex on-premise server.</returns>
        string GetCryptlexOnPremiseServer();

        /// <summary>
        /// Retrieves the current state of the Cryptlex on-premise server.
        /// </summary>
        /// <param name="update">
        /// If true, forces a refresh of the server configuration and state from the server itself.
        /// If false, returns the state from the last known update process.
        /// </param>
        /// <returns>The current state of the Cryptlex server.</returns>
        CryptlexServerStateCs GetCryptlexServerState(bool update);

        /// <summary>
        /// Retrieves a list of available countries for licensing purposes.
        /// </summary>
        /// <param name="countries">Outputs the list of countries with their phone prefixes and flag icons.</param>
        /// <returns>True if the operation completes successfully; otherwise, false.</returns>
        bool GetCountries(ref List<CountryDataCs> countries);

        /// <summary>
        /// Sends an evaluation request based on the provided user information.
        /// </summary>
        /// <param name="userInfo">User information required for the evaluation request.</param>
        /// <returns>True if the request is sent successfully; otherwise, false.</returns>
        bool SendEvaluationRequest(UserInfoCs userInfo);

        /// <summary>
        /// Activates an ASR trial license and reports errors if activation fails.
        /// </summary>
        /// <param name="error">Outputs an error message if activation fails.</param>
        /// <returns>True if the ASR trial license is activated successfully; otherwise, false.</returns>
        bool ActivateASRTrial(ref string error);

        /// <summary>
        /// Retrieves the duration of the active trial license in days. Returns 0 if no trial is active.
        /// </summary>
        /// <returns>Duration of the trial in days, or 0 if no trial is active.</returns>
        int GetTrialDuration();

        /// <summary>
        /// Validates a trial code using the client's email address.
        /// </summary>
        /// <param name="clientEmail">The client's email address.</param>
        /// <param name="trialCode">The trial code to validate.</param>
        /// <returns>True if validation succeeds; otherwise, false.</returns>
        bool ValidateTrialCode(string clientEmail, string trialCode);

        /// <summary>
        /// Retrieves the number of days before license expiration to start notifying the user.
        /// </summary>
        /// <returns>Days before license expiration to notify, or 0 if no notification is needed.</returns>
        int GetCloseToExpirationDays();
    }

}
