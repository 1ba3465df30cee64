/*
 * Keeps one GrTelemetryEventsManager per application name and wraps it in a cached object that
 * builds and forwards telemetry events. GetAnalytics checks its arguments and returns the cached
 * instance for the name, or builds one. The constructor fills in missing GA4 and telemetry
 * credentials, the localized display name, the language name and the UMN. Event helpers build a
 * typed TelemetryEventCs, wrap it in ITelemetryEventImpl and pass it to the manager's Post or Send
 * path. After Dispose, m_pManager is null, so every member that reads it returns null or does
 * nothing. CommandTracker and MeasureTime are using-scopes that send a start event when created
 * and an end event when disposed.
 */
using System;
using System.Collections.Generic;

namespace Welvidex.Protection.Managed
{
    public partial class WelvidexAnalyticsManagerCs : IDisposable
    {
        /// <summary>
        /// Cache keyed by application name and shared by all three GetAnalytics overloads. Once a
        /// name is present, later calls get that instance whatever version, language or credentials
        /// they pass. Only Dispose removes an entry.
        /// </summary>
        static private Dictionary<string, WelvidexAnalyticsManagerCs> s_dicManagers = new Dictionary<string, WelvidexAnalyticsManagerCs>();

        /// <summary>
        /// The telemetry engine that does all the real work. It is set once in a constructor and
        /// cleared by Dispose, and null means disposed. Most methods copy it to a local before the
        /// null check and use the copy.
        /// </summary>
        private Welvidex.Analytics.GrTelemetryEventsManager m_pManager = null;
        /// <summary>
        /// Resolved once from languageId by GetLanguageNameFromId and stamped on every event this
        /// class builds. It is not cleared by Dispose, so GetLanguage still answers afterwards.
        /// </summary>
        private string m_language = string.Empty;
        private int m_languageId = 0;
        private string m_translationsTableName = string.Empty;
        /// <summary>
        /// Holds the pointer passed to SetLicenseWrapperManager exactly as given. Dispose neither
        /// clears nor releases it.
        /// </summary>
        private unsafe LicenseWrapperManager* m_pLicenseWrapperManager = null;
        /// <summary>
        /// Used when the caller supplies both the GA4 pair and the telemetry gateway pair, so no
        /// credential lookup happens.
        /// </summary>
        private unsafe WelvidexAnalyticsManagerCs(string measurementId, string apiSecretKeyGA4, string telemetryGatewayUrl,
            string apiSecretKeyTelemetry, string applicationName, string applicationVersion, int languageId, string translationsTableName, bool internalUse)
        {
            // The display name is worked out from applicationName, languageId and
            // translationsTableName before the manager exists, so it must not depend on
            // m_pManager. ComputeUMN's result is passed in here and later read back through
            // manager.UMN.
            m_pManager = new Welvidex.Analytics.GrTelemetryEventsManager(measurementId, apiSecretKeyGA4, telemetryGatewayUrl,
            apiSecretKeyTelemetry, applicationName, GetApplicationDisplayName(applicationName, languageId, translationsTableName), applicationVersion,
            internalUse, ComputeUMN());

            // Example: languageId 16 stores "french_canada", and an unknown id such as 99 stores
            // "english_international".
            m_language = GetLanguageNameFromId(languageId);
            m_languageId = languageId;
            m_translationsTableName = translationsTableName;
        }

        /// <summary>
        /// Takes the GA4 measurement id and key from the caller but looks up the telemetry gateway
        /// and key. GetAnalytics reaches it only when measurementId and applicationName are not
        /// blank.
        /// </summary>
        private unsafe WelvidexAnalyticsManagerCs(string measurementId, string apiSecretKey, string applicationName, string applicationVersion,
            int languageId, string translationsTableName, bool internalUse)
        {
            string telemetryGatewayUrl = string.Empty;
            string apiSecretKeyTelemetry = string.Empty;

            // No gateway or key is passed in, so they are looked up for the caller's internalUse
            // flag, which also reaches the manager.
            GetTelemetryCredentials(internalUse, ref telemetryGatewayUrl, ref apiSecretKeyTelemetry);

            m_pManager = new Welvidex.Analytics.GrTelemetryEventsManager(measurementId, apiSecretKey, telemetryGatewayUrl,
                apiSecretKeyTelemetry, applicationName, GetApplicationDisplayName(applicationName, languageId, translationsTableName),
                applicationVersion, internalUse, ComputeUMN());

            m_language = GetLanguageNameFromId(languageId);
            m_languageId = languageId;
            m_translationsTableName = translationsTableName;
        }

        /// <summary>
        /// Takes no credentials and looks up both pairs with internalUse fixed to false. The
        /// manager is likewise created with internalUse false, so SetInternal(true) is needed
        /// afterwards to switch.
        /// </summary>
        private unsafe WelvidexAnalyticsManagerCs(string applicationName, string applicationVersion, int languageId, string translationsTableName)
        {
            string measurementId = string.Empty;
            string apiSecretKeyGA4 = string.Empty;
            string telemetryGatewayUrl = string.Empty;
            string apiSecretKeyTelemetry = string.Empty;

            // Both lookups fill the ref strings in place. If a lookup leaves one unchanged, the
            // manager receives string.Empty for it.
            GetGA4Credentials(false, ref measurementId, ref apiSecretKeyGA4);
            GetTelemetryCredentials(false, ref telemetryGatewayUrl, ref apiSecretKeyTelemetry);

            m_pManager = new Welvidex.Analytics.GrTelemetryEventsManager(measurementId, apiSecretKeyGA4, telemetryGatewayUrl,
                apiSecretKeyTelemetry, applicationName, GetApplicationDisplayName(applicationName, languageId, translationsTableName),
                applicationVersion, false, ComputeUMN());

            m_language = GetLanguageNameFromId(languageId);
            m_languageId = languageId;
            m_translationsTableName = translationsTableName;
        }

        /// <summary>
        /// Only the disposing path does anything. Calling this with false, or a second time after
        /// m_pManager is null, leaves the cache and the manager untouched.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Called from IDisposable::Dispose
                Welvidex.Analytics.GrTelemetryEventsManager pManager = m_pManager;
                // The null check makes repeated Dispose calls harmless. The cache entry is removed
                // under the name the events manager reports, not under a name stored by this
                // class.
                if (pManager != null)
                {
                    // A disposed manager leaves the cache, so the next GetAnalytics for its name
                    // builds a working one.
                    s_dicManagers.Remove(pManager.ApplicationName);
                    ((System.IDisposable)pManager).Dispose();
                }
                // Clearing the field is what turns every later getter into a null result and every
                // Post, Send or Create call into a no-op.
                m_pManager = null;
            }
        }

        /// <summary>
        /// Full-credentials overload. It returns null when the gateway URL or applicationName is
        /// null or whitespace, and then neither builds nor caches anything.
        /// </summary>
        public static WelvidexAnalyticsManagerCs GetAnalytics(string measurementId, string apiSecretKeyGA4, string telemetryGatewayUrl, string apiSecretKeyTelemetry,
                                                            string applicationName, string applicationVersion, int languageId, string translationsTableName, bool internalUse)

        {
            if (!string.IsNullOrWhiteSpace(telemetryGatewayUrl) && !string.IsNullOrWhiteSpace(telemetryGatewayUrl) && !string.IsNullOrWhiteSpace(applicationName))
            {
                // A cache hit returns at once, and the passed credentials, version and language
                // are ignored.
                if (s_dicManagers.TryGetValue(applicationName, out var manager))
                    return manager;

                manager = new WelvidexAnalyticsManagerCs(measurementId, apiSecretKeyGA4, telemetryGatewayUrl, apiSecretKeyTelemetry,
                applicationName, applicationVersion, languageId, translationsTableName, internalUse);

                // Add runs only after a failed TryGetValue, so it cannot meet a duplicate key
                // unless another thread inserted the same name in between.
                s_dicManagers.Add(applicationName, manager);

                return manager;
            }

            return null;
        }

        /// <summary>
        /// Overload for callers that have a GA4 pair but no telemetry pair. The telemetry pair is
        /// resolved inside the constructor from internalUse.
        /// </summary>
        public static WelvidexAnalyticsManagerCs GetAnalytics(string measurementId, string apiSecretKey, string applicationName, string applicationVersion,
                                                            int languageId, string translationsTableName, bool internalUse)

        {
            // apiSecretKey is not checked here. A blank key still produces a manager when
            // measurementId and applicationName are set.
            if (!string.IsNullOrWhiteSpace(measurementId) && !string.IsNullOrWhiteSpace(applicationName))
            {
                if (s_dicManagers.TryGetValue(applicationName, out var manager))
                    return manager;

                manager = new WelvidexAnalyticsManagerCs(measurementId, apiSecretKey, applicationName, applicationVersion, languageId, translationsTableName, internalUse);
                s_dicManagers.Add(applicationName, manager);

                return manager;
            }

            return null;
        }

        /// <summary>
        /// Overload that needs only a name. Credentials come from the lookups with internalUse
        /// false, and the result is null only for a null or whitespace name.
        /// </summary>
        public static WelvidexAnalyticsManagerCs GetAnalytics(string applicationName, string applicationVersion,
                                                            int languageId, string translationsTableName)
        {
            if (string.IsNullOrWhiteSpace(applicationName))
                return null;

            if (s_dicManagers.TryGetValue(applicationName, out var manager))
                return manager;

            manager = new WelvidexAnalyticsManagerCs(applicationName, applicationVersion, languageId, translationsTableName);
            s_dicManagers.Add(applicationName, manager);

            return manager;
        }

        public static string GetLicenseUtilityAppName()
        {
            return "License Utility";
        }

        /// <summary>
        /// Returns the manager's ApplicationDisplayName, the localized name computed at
        /// construction, or null after Dispose. GC.KeepAlive keeps this instance reachable until
        /// the field has been read.
        /// </summary>
        public string GetApplicationDisplayName()
        {
            string applicationDisplayName = null;
            var manager = m_pManager;
            if (manager != null)
                applicationDisplayName = manager.ApplicationDisplayName;
            GC.KeepAlive(this);

            return applicationDisplayName;
        }

        /// <summary>
        /// Static mapping from numeric language id to the lowercase language key attached to
        /// events. Unlisted ids never throw and fall back to the international English key.
        /// </summary>
        public static string GetLanguageNameFromId(int languageId)
        {
            switch (languageId)
            {
                // Ids 0, 11, 15 and 18 through 21 share the international English key with the
                // default branch. Only 9 and 10 give the UK and US variants.
                case 0:
                case 11:
                case 15:
                case 18:
                case 19:
                case 20:
                case 21: return "english_international";
                case 1: return "french";
                case 2: return "romanian";
                case 3: return "german";
                case 4: return "polish";
                case 5: return "czech";
                case 6: return "dutch";
                case 7: return "russian";
                case 8: return "spanish";
                case 9: return "english_uk";
                case 10: return "english_us";
                case 12: return "chinese";
                case 13: return "traditional_chinese";
                case 14: return "japanese";
                case 16: return "french_canada";
                case 17: return "italian";
                case 22: return "korean";
                default: return "english_international";
            }
        }

        /// <summary>
        /// Reads the name from the manager rather than from the cache key, and returns null once
        /// disposed.
        /// </summary>
        public string GetApplicationName()
        {
            string applicationName = null;
            var manager = m_pManager;
            if (manager != null)
                applicationName = manager.ApplicationName;
            GC.KeepAlive(this);

            return applicationName;
        }

        public string GetApplicationVersion()
        {
            string applicationVersion = null;
            var manager = m_pManager;
            if (manager != null)
                applicationVersion = manager.ApplicationVersion;
            GC.KeepAlive(this);

            return applicationVersion;
        }

        /// <summary>
        /// Unlike the manager-backed getters, the next three return values kept on this object, so
        /// they still work after Dispose.
        /// </summary>
        public string GetLanguage()
        {
            return m_language;
        }

        /// <summary>
        /// UMN is the value ComputeUMN produced at construction. Every event factory below copies
        /// it into the event.
        /// </summary>
        public string GetUMN()
        {
            string umn = null;
            var manager = m_pManager;
            if (manager != null)
                umn = manager.UMN;
            GC.KeepAlive(this);

            return umn;
        }

        public string GetMeasurementId()
        {
            string measurementId = null;
            var manager = m_pManager;
            if (manager != null)
                measurementId = manager.MeasurementId;
            GC.KeepAlive(this);

            return measurementId;
        }

        public string GetTelemetryGatewayUrl()
        {
            string telemetryGatewayUrl = null;
            var manager = m_pManager;
            if (manager != null)
                telemetryGatewayUrl = manager.TelemetryGatewayUrl;
            GC.KeepAlive(this);

            return telemetryGatewayUrl;
        }

        public int GetLanguageId()
        {
            return m_languageId;
        }

        public string GetTranslationsTable()
        {
            return m_translationsTableName;
        }

        /// <summary>
        /// The `manager.InternalUse != internalUse` test makes repeated calls with the same flag
        /// cost nothing. A real change rebuilds both HTTP clients with credentials looked up for
        /// the new flag.
        /// </summary>
        public void SetInternal(bool internalUse) //had to be changed from property in order to refresh also the uri base address and the key
        {
            var manager = m_pManager;
            if (manager != null && manager.InternalUse != internalUse)
            {
                m_pManager.InternalUse = internalUse;

                string measurementIdGA4 = string.Empty;
                string apiSecretGA4 = string.Empty;
                // The GA4 client is re-initialized with looked-up credentials even when the
                // instance was built from caller-supplied GA4 values. After a switch, the original
                // measurement id is replaced.
                GetGA4Credentials(internalUse, ref measurementIdGA4, ref apiSecretGA4);
                m_pManager.InitGA4HttpClient(measurementIdGA4, apiSecretGA4);

                string telemetryGatewayUrl = string.Empty;
                string telemetryApiKey = string.Empty;
                // The telemetry client is refreshed after the GA4 client. Both run only inside the
                // changed-flag branch, so the two clients always follow the same flag.
                GetTelemetryCredentials(internalUse, ref telemetryGatewayUrl, ref telemetryApiKey);
                m_pManager.InitTelemetryHttpClient(telemetryGatewayUrl, telemetryApiKey);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Writes the manager's Trial flag only when it differs from the current value. After
        /// Dispose it does nothing.
        /// </summary>
        public void SetIsTrial(bool isTrial)
        {
            var manager = m_pManager;
            if (manager != null && manager.Trial != isTrial)
            {
                m_pManager.Trial = isTrial;
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Null or empty paths are ignored, so an earlier DemoASRPath cannot be cleared through
        /// this method.
        /// </summary>
        public void SetDemoASRPath(string demoASRPath)
        {
            if (m_pManager != null && !string.IsNullOrEmpty(demoASRPath))
            {
                m_pManager.DemoASRPath = demoASRPath;
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Like SetDemoASRPath, it skips null or empty input, which means AllSerials can be
        /// replaced but never blanked here.
        /// </summary>
        public void SetAllSerials(string allSerials)
        {
            if (m_pManager != null && !string.IsNullOrEmpty(allSerials))
            {
                m_pManager.AllSerials = allSerials;
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Each TelemetryEventCs is wrapped in an ITelemetryEventImpl because the manager accepts
        /// only Welvidex.Analytics.ITelemetryEvent. A null event from a Create method after Dispose
        /// never reaches the wrapper, since this null check fails first.
        /// </summary>
        public void PostEvent(TelemetryEventCs e)
        {
            var manager = m_pManager;
            if (manager != null)
            {
                manager.PostEvent(new ITelemetryEventImpl(e));
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Converts the whole list before one PostEvents call, keeping the caller's order. An empty
        /// list is forwarded as an empty list.
        /// </summary>
        public void PostEvents(List<TelemetryEventCs> evs)
        {
            if (m_pManager != null)
            {
                List<Welvidex.Analytics.ITelemetryEvent> itevs = new List<Welvidex.Analytics.ITelemetryEvent>();

                foreach (TelemetryEventCs ev in evs)
                {
                    itevs.Add(new ITelemetryEventImpl(ev));
                }

                // Only one call reaches the manager per batch, instead of one call per event.
                m_pManager.PostEvents(itevs);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Same wrapping as PostEvent but through the manager's SendEvent. All the Send* helpers
        /// and both trackers use this path.
        /// </summary>
        public void SendEvent(TelemetryEventCs e)
        {
            var manager = m_pManager;
            if (manager != null)
            {
                manager.SendEvent(new ITelemetryEventImpl(e));
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Batch form of SendEvent, built the same way as PostEvents.
        /// </summary>
        public void SendEvents(List<TelemetryEventCs> evs)
        {
            if (m_pManager != null)
            {
                List<Welvidex.Analytics.ITelemetryEvent> itevs = new List<Welvidex.Analytics.ITelemetryEvent>();

                foreach (TelemetryEventCs ev in evs)
                {
                    itevs.Add(new ITelemetryEventImpl(ev));
                }

                m_pManager.SendEvents(itevs);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Builds an activation event from the manager's display name, version and UMN plus the
        /// caller's serial and activation ids and m_language. It then posts the event through
        /// PostEvent.
        /// </summary>
        public void PostActivationEvent(string serialNumber, string activationId)
        {
            var mngr = m_pManager;
            if (mngr != null)
            {
                string language = m_language;
                PostEvent(new ActivateLicenseTelemetryEventCs(mngr.ApplicationDisplayName,
                                                               m_pManager.ApplicationVersion, serialNumber, activationId, language, mngr.UMN));
            }
            GC.KeepAlive(this);
        }

        public void SendActivationEvent(string serialNumber, string activationId)
        {
            var mngr = m_pManager;
            if (mngr != null)
            {
                string language = m_language;
                SendEvent(new ActivateLicenseTelemetryEventCs(mngr.ApplicationDisplayName,
                                                               m_pManager.ApplicationVersion, serialNumber, activationId, language, mngr.UMN));
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Same field set as the activation event, but it builds a ReturnLicenseTelemetryEventCs.
        /// </summary>
        public void PostReturnalEvent(string serialNumber, string activationId)
        {
            var mngr = m_pManager;
            if (mngr != null)
            {
                string language = m_language;
                PostEvent(new ReturnLicenseTelemetryEventCs(mngr.ApplicationDisplayName,
                                                             m_pManager.ApplicationVersion, serialNumber, activationId, language, mngr.UMN));
            }
            GC.KeepAlive(this);
        }

        public void SendReturnalEvent(string serialNumber, string activationId)
        {
            var mngr = m_pManager;
            if (mngr != null)
            {
                string language = m_language;
                SendEvent(new ReturnLicenseTelemetryEventCs(mngr.ApplicationDisplayName,
                                                             m_pManager.ApplicationVersion, serialNumber, activationId, language, mngr.UMN));
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The trial event carries no serial or activation id, only display name, version, language
        /// and UMN.
        /// </summary>
        public void PostTrialEvent()
        {
            var mngr = m_pManager;
            if (mngr != null)
            {
                string language = m_language;
                PostEvent(new ActivateTrialTelemetryEventCs(mngr.ApplicationDisplayName, m_pManager.ApplicationVersion, language, mngr.UMN));
            }
            GC.KeepAlive(this);
        }

        public void SendTrialEvent()
        {
            var mngr = m_pManager;
            if (mngr != null)
            {
                string language = m_language;
                SendEvent(new ActivateTrialTelemetryEventCs(mngr.ApplicationDisplayName, m_pManager.ApplicationVersion, language, mngr.UMN));
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Borrow events use the same six arguments as activation and return events.
        /// </summary>
        public void PostBorrowEvent(string serialNumber, string activationId)
        {
            var mngr = m_pManager;
            if (mngr != null)
            {
                string language = m_language;
                PostEvent(new BorrowLicenseTelemetryEventCs(mngr.ApplicationDisplayName, m_pManager.ApplicationVersion, serialNumber, activationId, language, mngr.UMN));
            }
            GC.KeepAlive(this);
        }

        public void SendBorrowEvent(string serialNumber, string activationId)
        {
            var mngr = m_pManager;
            if (mngr != null)
            {
                string language = m_language;
                SendEvent(new BorrowLicenseTelemetryEventCs(mngr.ApplicationDisplayName, m_pManager.ApplicationVersion, serialNumber, activationId, language, mngr.UMN));
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns null once the manager has been disposed, so the Post/Send methods below and the
        /// trackers then do nothing.
        /// </summary>
        public TelemetryEventCs CreateLaunchAppEvent(string module)
        {
            string language = m_language;
            TelemetryEventCs ev = (m_pManager != null) ? new LaunchAppTelemetryEventCs(m_pManager.ApplicationDisplayName, m_pManager.ApplicationVersion, module, false, language, m_pManager.UMN) : null;

            GC.KeepAlive(this);

            return ev;
        }

        /// <summary>
        /// The extra null check only avoids building the event. PostEvent would also skip a null
        /// manager.
        /// </summary>
        public void PostLaunchAppEvent(string module)
        {
            if (m_pManager != null)
                PostEvent(CreateLaunchAppEvent(module));
        }

        public void SendLaunchAppEvent(string module)
        {
            if (m_pManager != null)
                SendEvent(CreateLaunchAppEvent(module));
        }

        /// <summary>
        /// Builds the start marker that CommandTracker sends when execution time is to be measured.
        /// </summary>
        public TelemetryEventCs CreateStartCommandEvent(string commandName, string module)
        {
            string language = m_language;
            TelemetryEventCs ev = (m_pManager != null) ? new StartCommandTelemetryEventCs(m_pManager.ApplicationDisplayName, m_pManager.ApplicationVersion, commandName, module, language, m_pManager.UMN) : null;

            GC.KeepAlive(this);

            return ev;
        }

        /// <summary>
        /// There is no separate null check: after Dispose the factory returns null and PostEvent's
        /// own check drops it.
        /// </summary>
        public void PostStartCommandEvent(string commandName, string module)
        {
            PostEvent(CreateStartCommandEvent(commandName, module));
        }

        public void SendStartCommandEvent(string commandName, string module)
        {
            SendEvent(CreateStartCommandEvent(commandName, module));
        }

        /// <summary>
        /// Builds the end-of-command event that CommandTracker sends when it is disposed.
        /// </summary>
        public TelemetryEventCs CreateCommandEvent(string commandName, string module)
        {
            string language = m_language;
            TelemetryEventCs ev = (m_pManager != null) ? new CommandTelemetryEventCs(m_pManager.ApplicationDisplayName, m_pManager.ApplicationVersion, commandName, module, language, m_pManager.UMN) : null;

            GC.KeepAlive(this);

            return ev;
        }

        public void PostCommandEvent(string commandName, string module)
        {
            PostEvent(CreateCommandEvent(commandName, module));
        }

        public void SendCommandEvent(string commandName, string module)
        {
            SendEvent(CreateCommandEvent(commandName, module));
        }

        /// <summary>
        /// Start marker that MeasureTime sends from its constructor.
        /// </summary>
        public TelemetryEventCs CreateStartMeasureTimeEvent(string measureTimeName, string module)
        {
            string language = m_language;
            TelemetryEventCs ev = (m_pManager != null) ? new StartMeasureTimeTelemetryEventCs(m_pManager.ApplicationDisplayName, m_pManager.ApplicationVersion, measureTimeName, module, language, m_pManager.UMN) : null;

            GC.KeepAlive(this);

            return ev;
        }

        public void PostStartMeasureTimeEvent(string measureTimeName, string module)
        {
            PostEvent(CreateStartMeasureTimeEvent(measureTimeName, module));
        }

        public void SendStartMeasureTimeEvent(string measureTimeName, string module)
        {
            SendEvent(CreateStartMeasureTimeEvent(measureTimeName, module));
        }

        /// <summary>
        /// Closing event that MeasureTime sends from Dispose. It has the same name and module as
        /// its start marker, so the two can be paired.
        /// </summary>
        public TelemetryEventCs CreateMeasureTimeEvent(string measureTimeName, string module)
        {
            string language = m_language;
            TelemetryEventCs ev = (m_pManager != null) ? new MeasureTimeTelemetryEventCs(m_pManager.ApplicationDisplayName, m_pManager.ApplicationVersion, measureTimeName, module, language, m_pManager.UMN) : null;

            GC.KeepAlive(this);

            return ev;
        }

        public void PostMeasureTimeEvent(string measureTimeName, string module)
        {
            PostEvent(CreateMeasureTimeEvent(measureTimeName, module));
        }

        public void SendMeasureTimeEvent(string measureTimeName, string module)
        {
            SendEvent(CreateMeasureTimeEvent(measureTimeName, module));
        }

        /// <summary>
        /// Passes a Work request to the events manager while one exists. After Dispose the call
        /// does nothing.
        /// </summary>
        public void Work()
        {
            var mngr = m_pManager;
            if (mngr != null)
                mngr.Work();
           GC.KeepAlive(this);
        }

        /// <summary>
        /// Stores the native pointer without any check. A null pointer is accepted and overwrites
        /// any earlier one.
        /// </summary>
        internal unsafe void SetLicenseWrapperManager(LicenseWrapperManager* nativeManager)
        {
            m_pLicenseWrapperManager = nativeManager;
        }
        
        /// <summary>
        /// Single-type convenience form: wraps one (consumptionType, amount) pair in a dictionary
        /// and forwards it to the dictionary overload of TrackConsumption. The status code comes
        /// from that overload.
        /// </summary>
        public Dictionary<string, ConsumptionAmount> TrackConsumption(string featureName, string consumptionType, double amount, out int statusCode)
        {
            var consumptions = new Dictionary<string, double>
            {
                { consumptionType, amount }
            };

            GC.KeepAlive(this);

            return this.TrackConsumption(featureName, consumptions, out statusCode);
        }
        
        /// <summary>
        /// Passes the type with amount 0 through TrackConsumption and returns the entry for that
        /// type. When the result is null or lacks the type, it returns Current 0 and Maximum 0, so
        /// the caller must check statusCode to tell a real zero from a failure.
        /// </summary>
        public ConsumptionAmount InspectConsumption(string featureName, string consumptionType, out int statusCode)
        {
            var inspectedConsumption = new Dictionary<string, double>
            {
                { consumptionType, 0 }
            };

            var resultDictionary = TrackConsumption(featureName, inspectedConsumption, out statusCode);

            ConsumptionAmount result;
            if (resultDictionary != null && resultDictionary.TryGetValue(consumptionType, out result))
            {
                GC.KeepAlive(this);

                return result;
            }
            else
            {
                GC.KeepAlive(this);
                return new ConsumptionAmount() { Current = 0, Maximum = 0 };
            }
        }
        
        /// <summary>
        /// Multi-type form of the inspection. It sends every requested type with amount 0 in one
        /// TrackConsumption call.
        /// </summary>
        public Dictionary<string, ConsumptionAmount> InspectConsumption(string featureName, List<string> consumptionTypes, out int statusCode)
        {
            Dictionary<string, ConsumptionAmount> result = new Dictionary<string, ConsumptionAmount>();

            // Blank feature names and null or empty type lists are rejected locally with status
            // 400 and an empty dictionary. TrackConsumption is not called.
            if (string.IsNullOrWhiteSpace(featureName) || consumptionTypes == null || consumptionTypes.Count == 0)
            {
                statusCode = 400;
                GC.KeepAlive(this);

                return result;
            }

            var inspectedConsumptions = new Dictionary<string, double>();
            
            // Duplicate names are collapsed so the dictionary Add cannot throw. Example:
            // ["a","b","a"] becomes {a:0, b:0}.
            foreach (var consumptionType in consumptionTypes)
            {
                if (!inspectedConsumptions.ContainsKey(consumptionType))
                {
                    inspectedConsumptions.Add(consumptionType, 0);
                }
            }

            GC.KeepAlive(this);

            return this.TrackConsumption(featureName, inspectedConsumptions, out statusCode);
        }



        /// <summary>
        /// Suppressing finalization is harmless here because the class defines no finalizer.
        /// Disposed instances leave s_dicManagers, so GetAnalytics builds a new one for that
        /// application name.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);

            GC.KeepAlive(this);
        }

        #region AnalyticsWrappers
        /// <summary>
        /// Wraps a command in a using-scope. The command event is always sent on Dispose, while the
        /// start event is sent only when assessExecutionTime is true, so untimed commands produce a
        /// single event.
        /// </summary>
        public class CommandTracker : IDisposable
        {
            WelvidexAnalyticsManagerCs analytics;
            string commandName;
            string module;

            public CommandTracker(WelvidexAnalyticsManagerCs analytics, string commandName, string module, bool assessExecutionTime)
            {
                this.analytics = analytics;
                this.commandName = commandName;
                this.module = module;

                // A null analytics or commandName turns the tracker into a no-op at both ends.
                // Dispose repeats the same test.
                if (analytics != null && commandName != null && assessExecutionTime)
                {
                    analytics.SendEvent(analytics.CreateStartCommandEvent(commandName, module));
                }

                GC.KeepAlive(this);
            }


            /// <summary>
            /// Each call on the disposing path sends another command event. The class itself does
            /// not guard against a second Dispose.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                {
                    // Called from IDisposable::Dispose

                    if (analytics != null && commandName != null)
                    {
                        analytics.SendEvent(analytics.CreateCommandEvent(commandName, module));
                    }
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Timing scope: the start marker is sent on construction and the closing measure event on
        /// Dispose, both through SendEvent.
        /// </summary>
        public class MeasureTime : IDisposable
        {
            WelvidexAnalyticsManagerCs analytics;
            string measureTimeName;
            string module;

            public MeasureTime(WelvidexAnalyticsManagerCs analytics, string measureTimeName, string module)
            {
                this.analytics = analytics;
                this.measureTimeName = measureTimeName;
                this.module = module;

                // Unlike CommandTracker, there is no opt-out flag. A non-null analytics and name
                // always produce the start marker.
                if (analytics != null && measureTimeName != null)
                {
                    analytics.SendEvent(analytics.CreateStartMeasureTimeEvent(measureTimeName, module));
                }

                GC.KeepAlive(this);
            }


            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                {
                    // Called from IDisposable::Dispose

                    if (analytics != null && measureTimeName != null)
                    {
                        // If analytics has been disposed in the meantime, CreateMeasureTimeEvent
                        // returns null and SendEvent ignores it, so the closing event is silently
                        // lost.
                        analytics.SendEvent(analytics.CreateMeasureTimeEvent(measureTimeName, module));
                    }
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
                GC.KeepAlive(this);
            }
        }
        #endregion AnalyticsWrappers
    }
}
