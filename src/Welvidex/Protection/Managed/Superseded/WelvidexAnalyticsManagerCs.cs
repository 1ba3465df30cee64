/*
 * Keeps one analytics manager per application name in a static cache and forwards telemetry to a
 * wrapped GrGoogleAnalyticsManager. Callers obtain an instance through a GetAnalytics overload.
 * That overload returns the cached object, or builds one from explicit or looked-up GA4
 * credentials, the application display name, the language name for the language id and the UMN.
 * The Create methods build typed event objects from the wrapped manager's display name, version
 * and UMN plus the stored language, and the Post and Send wrappers pass them through PostEvent or
 * SendEvent, which wrap each one in ITelemetryEventImpl. Dispose removes the instance from the
 * cache and releases the wrapped manager, after which every forwarding method does nothing. The
 * nested CommandTracker and MeasureTime send a start event on construction and an end event on
 * Dispose.
 */
using Welvidex.Analytics;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Configuration.Assemblies;

namespace Welvidex.Protection.Managed
{
    public partial class WelvidexAnalyticsManagerCs : IDisposable
    {
        /// <summary>
        /// Both GetAnalytics overloads share this cache, keyed by the exact application name
        /// string, so the first instance created for a name is the one every later call gets,
        /// whatever version, language or credentials those calls pass.
        /// </summary>
        private static Dictionary<string, WelvidexAnalyticsManagerCs> s_dicManagers = new Dictionary<string, WelvidexAnalyticsManagerCs>();
        /// <summary>
        /// Set in the constructors and cleared by ReleaseManager; every public method checks it for
        /// null, which is how a disposed instance turns into a no-op.
        /// </summary>
        private GrGoogleAnalyticsManager m_pManager;

        /// <summary>
        /// Language name derived from the id by GetLanguageNameFromId at construction; it is
        /// stamped on every event this instance creates.
        /// </summary>
        private string m_language;

        /// <summary>
        /// Kept alongside the derived name so GetLanguageId returns the id as given, including ids
        /// that GetLanguageNameFromId maps to the fallback.
        /// </summary>
        private int m_languageId;

        /// <summary>
        /// Stored as passed for GetTranslationsTable; the constructors also hand it to
        /// GetApplicationDisplayName.
        /// </summary>
        private string m_translationsTableName;

        /// <summary>
        /// A false argument does nothing, so the cache entry and the wrapped manager are only
        /// released through Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A disposed manager leaves the cache, so the next GetAnalytics for its name builds
                // a working one.
                string applicationName = GetApplicationName();
                // The name must be read before ReleaseManager because GetApplicationName returns
                // null afterwards; on a second Dispose it is already null, so the removal is
                // skipped and ReleaseManager finds nothing to release.
                if (applicationName != null)
                {
                    s_dicManagers.Remove(applicationName);
                }

                ReleaseManager();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Used by the GetAnalytics overload that takes explicit credentials and the internal-use
        /// flag; the wrapped manager receives the display name resolved from the translations table
        /// and the value from ComputeUMN.
        /// </summary>
        private WelvidexAnalyticsManagerCs(string measurementId, string apiSecretKey, string applicationName, string applicationVersion, int languageId, string translationsTableName, bool internalUse)
        {
            m_pManager = null;
            m_language = string.Empty;
            m_languageId = 0;
            m_translationsTableName = string.Empty;

            // The three-argument GetApplicationDisplayName overload runs before the wrapped
            // manager exists, so it cannot read m_pManager; the parameterless overload later
            // returns whatever the wrapped manager stored.
            m_pManager = new GrGoogleAnalyticsManager(measurementId, apiSecretKey, applicationName, GetApplicationDisplayName(applicationName, languageId, translationsTableName), applicationVersion, internalUse, ComputeUMN());
            m_language = GetLanguageNameFromId(languageId);
            m_languageId = languageId;
            m_translationsTableName = translationsTableName;
        }

        /// <summary>
        /// Used by the four-argument GetAnalytics; it matches the other constructor except that the
        /// credentials are looked up rather than passed in.
        /// </summary>
        private WelvidexAnalyticsManagerCs(string applicationName, string applicationVersion, int languageId, string translationsTableName)
        {
            m_pManager = null;
            m_language = string.Empty;
            m_languageId = 0;
            m_translationsTableName = string.Empty;

            string measurementId = string.Empty;
            string apiSecretKey = string.Empty;
            // Credentials for non-internal use are written into the two locals through ref, and
            // the manager is then created with internalUse false to match; SetInternal can switch
            // this later.
            GetGA4Credentials(false, ref measurementId, ref apiSecretKey);
            m_pManager = new GrGoogleAnalyticsManager(measurementId, apiSecretKey, applicationName, GetApplicationDisplayName(applicationName, languageId, translationsTableName), applicationVersion, false, ComputeUMN());
            m_language = GetLanguageNameFromId(languageId);
            m_languageId = languageId;
            m_translationsTableName = translationsTableName;
        }

        /// <summary>
        /// Copies the field to a local before disposing, then clears the field so later calls see
        /// null; calling it again is harmless because the local is then null.
        /// </summary>
        private void ReleaseManager()
        {
            GrGoogleAnalyticsManager pManager = m_pManager;
            if (pManager != null)
            {
                pManager.Dispose();
            }

            m_pManager = null;
        }

        /// <summary>
        /// Returns null without touching the cache when the measurement id or application name is
        /// null, empty or whitespace. For a name already cached it returns that instance and
        /// ignores every other argument, including the credentials and internalUse.
        /// </summary>
        public static WelvidexAnalyticsManagerCs GetAnalytics(string measurementId, string apiSecretKey, string applicationName, string applicationVersion, int languageId, string translationsTableName, bool internalUse)
        {
            WelvidexAnalyticsManagerCs pManager = null;
            if (!string.IsNullOrWhiteSpace(measurementId) && !string.IsNullOrWhiteSpace(applicationName))
            {
                if (s_dicManagers.TryGetValue(applicationName, out pManager))
                {
                    return pManager;
                }

                pManager = new WelvidexAnalyticsManagerCs(measurementId, apiSecretKey, applicationName, applicationVersion, languageId, translationsTableName, internalUse);

                // Add is used rather than the indexer because the TryGetValue miss above
                // guarantees the key is new here.
                s_dicManagers.Add(applicationName, pManager);
                return pManager;
            }

            return null;
        }

        /// <summary>
        /// Same caching rule as the other overload, but only the application name is validated;
        /// credentials come from GetGA4Credentials inside the constructor.
        /// </summary>
        public static WelvidexAnalyticsManagerCs GetAnalytics(string applicationName, string applicationVersion, int languageId, string translationsTableName)
        {
            WelvidexAnalyticsManagerCs pManager = null;
            if (string.IsNullOrWhiteSpace(applicationName))
            {
                return null;
            }

            if (s_dicManagers.TryGetValue(applicationName, out pManager))
            {
                return pManager;
            }

            pManager = new WelvidexAnalyticsManagerCs(applicationName, applicationVersion, languageId, translationsTableName);

            s_dicManagers.Add(applicationName, pManager);
            return pManager;
        }

        public static string GetLicenseUtilityAppName()
        {
            return "License Utility";
        }

        public string GetApplicationDisplayName()
        {
            GrGoogleAnalyticsManager pManager = m_pManager;
            string result = ((pManager != null) ? pManager.ApplicationDisplayName : null);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Maps a numeric language id to the lowercase language name stored on events. Ids 0 and 11
        /// to 15, negative ids and any id above 17 all fall to english_international; for example 9
        /// gives english_uk and 16 gives french_canada.
        /// </summary>
        public static string GetLanguageNameFromId(int languageId)
        {
            switch (languageId)
            {
                case 0:
                    break;
                case 1:
                    return "french";
                case 2:
                    return "romanian";
                case 3:
                    return "german";
                case 4:
                    return "polish";
                case 5:
                    return "czech";
                case 6:
                    return "dutch";
                case 7:
                    return "russian";
                case 8:
                    return "spanish";
                case 9:
                    return "english_uk";
                case 10:
                    return "english_us";
                case 16:
                    return "french_canada";
                case 17:
                    return "italian";
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                    break;
            }

            return "english_international";
        }

        /// <summary>
        /// Like the other getters that read the wrapped manager, this returns null once the
        /// instance has been disposed; GetLanguage, GetLanguageId and GetTranslationsTable read
        /// fields of this class and keep returning their values.
        /// </summary>
        public string GetApplicationName()
        {
            GrGoogleAnalyticsManager pManager = m_pManager;
            string result = ((pManager != null) ? pManager.ApplicationName : null);
            GC.KeepAlive(this);
            return result;
        }

        public string GetApplicationVersion()
        {
            GrGoogleAnalyticsManager pManager = m_pManager;
            string result = ((pManager != null) ? pManager.ApplicationVersion : null);
            GC.KeepAlive(this);
            return result;
        }

        public string GetLanguage()
        {
            return m_language;
        }

        public string GetUMN()
        {
            GrGoogleAnalyticsManager pManager = m_pManager;
            string result = ((pManager != null) ? pManager.UMN : null);
            GC.KeepAlive(this);
            return result;
        }

        public string GetMeasurementId()
        {
            GrGoogleAnalyticsManager pManager = m_pManager;
            string result = ((pManager != null) ? pManager.MeasurementId : null);
            GC.KeepAlive(this);
            return result;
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
        /// Does nothing when the instance is disposed or the flag already matches. Otherwise it
        /// fetches the credentials for the requested mode and re-initialises the existing wrapped
        /// manager in place, so the cache entry and the references held by callers stay valid.
        /// </summary>
        public void SetInternal(bool internalUse)
        {
            string apiSecretKey = null;
            string measurementId = null;
            apiSecretKey = null;
            GrGoogleAnalyticsManager pManager = m_pManager;
            if (pManager != null && pManager.InternalUse != internalUse)
            {
                apiSecretKey = string.Empty;
                measurementId = string.Empty;
                GetGA4Credentials(internalUse, ref apiSecretKey, ref measurementId);
                m_pManager.Init(apiSecretKey, measurementId, internalUse);
                GC.KeepAlive(this);
                return;
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// A null or empty string is ignored, so the value already held by the wrapped manager
        /// cannot be cleared through this method.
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
        /// Adapts the event to ITelemetryEvent with ITelemetryEventImpl before handing it on; all
        /// Post methods of this class end here, and SendEvent is the matching path for the Send
        /// methods.
        /// </summary>
        public void PostEvent(TelemetryEventCs e)
        {
            GrGoogleAnalyticsManager pManager = m_pManager;
            if (pManager != null)
            {
                GrGoogleAnalyticsManager pManager2 = pManager;
                pManager2.PostEvent(new ITelemetryEventImpl(e));
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Converts the whole list first and then makes a single PostEvents call; an empty list
        /// still results in one call with an empty list, and evs must not be null while the
        /// instance is live because GetEnumerator is called on it.
        /// </summary>
        public void PostEvents(List<TelemetryEventCs> evs)
        {
            if (m_pManager != null)
            {
                List<ITelemetryEvent> pOut = new List<ITelemetryEvent>();
                TelemetryEventCs current;
                using (List<TelemetryEventCs>.Enumerator enumerator = evs.GetEnumerator())
                {
                    if (enumerator.MoveNext())
                    {
                        do
                        {
                            current = enumerator.Current;
                            pOut.Add(new ITelemetryEventImpl(current));
                        }
                        while (enumerator.MoveNext());
                    }
                }

                m_pManager.PostEvents(pOut);
            }

            GC.KeepAlive(this);
        }

        public void SendEvent(TelemetryEventCs e)
        {
            GrGoogleAnalyticsManager pManager = m_pManager;
            if (pManager != null)
            {
                GrGoogleAnalyticsManager pManager2 = pManager;
                pManager2.SendEvent(new ITelemetryEventImpl(e));
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Same conversion as PostEvents, but the converted list goes to the wrapped manager's
        /// SendEvents.
        /// </summary>
        public void SendEvents(List<TelemetryEventCs> evs)
        {
            if (m_pManager != null)
            {
                List<ITelemetryEvent> pOut = new List<ITelemetryEvent>();
                TelemetryEventCs current;
                using (List<TelemetryEventCs>.Enumerator enumerator = evs.GetEnumerator())
                {
                    if (enumerator.MoveNext())
                    {
                        do
                        {
                            current = enumerator.Current;
                            pOut.Add(new ITelemetryEventImpl(current));
                        }
                        while (enumerator.MoveNext());
                    }
                }

                m_pManager.SendEvents(pOut);
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Builds the license activation event from the wrapped manager's display name and version,
        /// the stored language and the UMN, and routes it through PostEvent so it is wrapped the
        /// same way as caller-built events.
        /// </summary>
        public void PostActivationEvent(string serialNumber, string activationId)
        {
            GrGoogleAnalyticsManager pManager = m_pManager;
            if (pManager != null)
            {
                PostEvent(new ActivateLicenseTelemetryEventCs(m_pManager.ApplicationDisplayName, m_pManager.ApplicationVersion, serialNumber, activationId, m_language, pManager.UMN));
            }

            GC.KeepAlive(this);
        }

        public void SendActivationEvent(string serialNumber, string activationId)
        {
            GrGoogleAnalyticsManager pManager = m_pManager;
            if (pManager != null)
            {
                SendEvent(new ActivateLicenseTelemetryEventCs(m_pManager.ApplicationDisplayName, m_pManager.ApplicationVersion, serialNumber, activationId, m_language, pManager.UMN));
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Return, trial and borrow events follow the same pattern as activation; only the event
        /// class differs, and the trial event carries no serial number or activation id.
        /// </summary>
        public void PostReturnalEvent(string serialNumber, string activationId)
        {
            GrGoogleAnalyticsManager pManager = m_pManager;
            if (pManager != null)
            {
                PostEvent(new ReturnLicenseTelemetryEventCs(m_pManager.ApplicationDisplayName, m_pManager.ApplicationVersion, serialNumber, activationId, m_language, pManager.UMN));
            }

            GC.KeepAlive(this);
        }

        public void SendReturnalEvent(string serialNumber, string activationId)
        {
            GrGoogleAnalyticsManager pManager = m_pManager;
            if (pManager != null)
            {
                SendEvent(new ReturnLicenseTelemetryEventCs(m_pManager.ApplicationDisplayName, m_pManager.ApplicationVersion, serialNumber, activationId, m_language, pManager.UMN));
            }

            GC.KeepAlive(this);
        }

        public void PostTrialEvent()
        {
            GrGoogleAnalyticsManager pManager = m_pManager;
            if (pManager != null)
            {
                PostEvent(new ActivateTrialTelemetryEventCs(m_pManager.ApplicationDisplayName, m_pManager.ApplicationVersion, m_language, pManager.UMN));
            }

            GC.KeepAlive(this);
        }

        public void SendTrialEvent()
        {
            GrGoogleAnalyticsManager pManager = m_pManager;
            if (pManager != null)
            {
                SendEvent(new ActivateTrialTelemetryEventCs(m_pManager.ApplicationDisplayName, m_pManager.ApplicationVersion, m_language, pManager.UMN));
            }

            GC.KeepAlive(this);
        }

        public void PostBorrowEvent(string serialNumber, string activationId)
        {
            GrGoogleAnalyticsManager pManager = m_pManager;
            if (pManager != null)
            {
                PostEvent(new BorrowLicenseTelemetryEventCs(m_pManager.ApplicationDisplayName, m_pManager.ApplicationVersion, serialNumber, activationId, m_language, pManager.UMN));
            }

            GC.KeepAlive(this);
        }

        public void SendBorrowEvent(string serialNumber, string activationId)
        {
            GrGoogleAnalyticsManager pManager = m_pManager;
            if (pManager != null)
            {
                SendEvent(new BorrowLicenseTelemetryEventCs(m_pManager.ApplicationDisplayName, m_pManager.ApplicationVersion, serialNumber, activationId, m_language, pManager.UMN));
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// The Create methods return null once the manager has been disposed, so the Post and Send
        /// wrappers and the trackers then do nothing.
        /// </summary>
        public TelemetryEventCs CreateLaunchAppEvent(string module)
        {
            LaunchAppTelemetryEventCs result = ((m_pManager != null) ? new LaunchAppTelemetryEventCs(m_pManager.ApplicationDisplayName, m_pManager.ApplicationVersion, module, false, m_language, m_pManager.UMN) : null);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// CreateLaunchAppEvent and PostEvent also check m_pManager, which is why the command and
        /// measure-time wrappers below work without a guard of their own.
        /// </summary>
        public void PostLaunchAppEvent(string module)
        {
            if (m_pManager != null)
            {
                PostEvent(CreateLaunchAppEvent(module));
            }
        }

        public void SendLaunchAppEvent(string module)
        {
            if (m_pManager != null)
            {
                SendEvent(CreateLaunchAppEvent(module));
            }
        }

        public TelemetryEventCs CreateStartCommandEvent(string commandName, string module)
        {
            StartCommandTelemetryEventCs result = ((m_pManager != null) ? new StartCommandTelemetryEventCs(m_pManager.ApplicationDisplayName, m_pManager.ApplicationVersion, commandName, module, m_language, m_pManager.UMN) : null);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// A null event from CreateStartCommandEvent only occurs when m_pManager is null, and
        /// PostEvent then skips the wrapping.
        /// </summary>
        public void PostStartCommandEvent(string commandName, string module)
        {
            PostEvent(CreateStartCommandEvent(commandName, module));
        }

        public void SendStartCommandEvent(string commandName, string module)
        {
            SendEvent(CreateStartCommandEvent(commandName, module));
        }

        public TelemetryEventCs CreateCommandEvent(string commandName, string module)
        {
            CommandTelemetryEventCs result = ((m_pManager != null) ? new CommandTelemetryEventCs(m_pManager.ApplicationDisplayName, m_pManager.ApplicationVersion, commandName, module, m_language, m_pManager.UMN) : null);
            GC.KeepAlive(this);
            return result;
        }

        public void PostCommandEvent(string commandName, string module)
        {
            PostEvent(CreateCommandEvent(commandName, module));
        }

        public void SendCommandEvent(string commandName, string module)
        {
            SendEvent(CreateCommandEvent(commandName, module));
        }

        public TelemetryEventCs CreateStartMeasureTimeEvent(string measureTimeName, string module)
        {
            StartMeasureTimeTelemetryEventCs result = ((m_pManager != null) ? new StartMeasureTimeTelemetryEventCs(m_pManager.ApplicationDisplayName, m_pManager.ApplicationVersion, measureTimeName, module, m_language, m_pManager.UMN) : null);
            GC.KeepAlive(this);
            return result;
        }

        public void PostStartMeasureTimeEvent(string measureTimeName, string module)
        {
            PostEvent(CreateStartMeasureTimeEvent(measureTimeName, module));
        }

        public void SendStartMeasureTimeEvent(string measureTimeName, string module)
        {
            SendEvent(CreateStartMeasureTimeEvent(measureTimeName, module));
        }

        public TelemetryEventCs CreateMeasureTimeEvent(string measureTimeName, string module)
        {
            MeasureTimeTelemetryEventCs result = ((m_pManager != null) ? new MeasureTimeTelemetryEventCs(m_pManager.ApplicationDisplayName, m_pManager.ApplicationVersion, measureTimeName, module, m_language, m_pManager.UMN) : null);
            GC.KeepAlive(this);
            return result;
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
        /// Forwards to the wrapped manager's Work; after disposal it does nothing.
        /// </summary>
        public void Work()
        {
            GrGoogleAnalyticsManager pManager = m_pManager;
            if (pManager != null)
            {
                pManager.Work();
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Brackets a command in a using block: construction optionally sends the start event and
        /// Dispose sends the end event, both through SendEvent. Both events carry the same command
        /// name and module, so their IsOngoingEvent and IsEndEvent keys match.
        /// </summary>
        public class CommandTracker : IDisposable
        {
            private WelvidexAnalyticsManagerCs analytics;

            private string commandName;

            private string module;

            public CommandTracker(WelvidexAnalyticsManagerCs analytics, string commandName, string module, bool assessExecutionTime)
            {
                this.analytics = null;
                this.commandName = null;
                this.module = null;
                this.analytics = analytics;
                this.commandName = commandName;
                this.module = module;
                // The start event is sent only when execution time is to be assessed; a null
                // analytics or command name suppresses it, and the same nulls later suppress the
                // end event.
                if (analytics != null && commandName != null && assessExecutionTime)
                {
                    analytics.SendEvent(analytics.CreateStartCommandEvent(commandName, module));
                }

                GC.KeepAlive(this);
            }

            /// <summary>
            /// Each Dispose call sends one end event, since no flag records an earlier send.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                {
                    SendCommandEndEvent();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
                GC.KeepAlive(this);
            }

            private void SendCommandEndEvent()
            {
                if (analytics != null && commandName != null)
                {
                    // Built through CreateCommandEvent, which returns null once the manager is
                    // disposed, so nothing is forwarded after disposal.
                    analytics.SendEvent(analytics.CreateCommandEvent(commandName, module));
                }

                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Works like CommandTracker but for a named timing span: the start event is sent on
        /// construction whenever analytics and the name are non-null, and the end event is sent on
        /// Dispose.
        /// </summary>
        public class MeasureTime : IDisposable
        {
            private WelvidexAnalyticsManagerCs analytics;

            private string measureTimeName;

            private string module;

            public MeasureTime(WelvidexAnalyticsManagerCs analytics, string measureTimeName, string module)
            {
                this.analytics = null;
                this.measureTimeName = null;
                this.module = null;
                this.analytics = analytics;
                this.measureTimeName = measureTimeName;
                this.module = module;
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
                    SendMeasureTimeEndEvent();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
                GC.KeepAlive(this);
            }

            private void SendMeasureTimeEndEvent()
            {
                if (analytics != null && measureTimeName != null)
                {
                    // Start and end share name and module, so both report the same measure_time
                    // key through IsOngoingEvent and IsEndEvent.
                    analytics.SendEvent(analytics.CreateMeasureTimeEvent(measureTimeName, module));
                }

                GC.KeepAlive(this);
            }
        }
    }
}
