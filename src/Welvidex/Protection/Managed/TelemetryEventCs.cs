/*
 * Holds the common state of a telemetry event (name, type, application name and version, module,
 * language, UMN, thread id) and a string-to-string parameter map. Setters write into that map, and
 * engagement time is kept both as a field and as an engagement_time parameter. The virtual
 * IsOngoingEvent, IsEndEvent and IsLaunchAppEvent default to false so subclasses can mark
 * themselves as start, end or launch events. Two static helpers build names: FormatEventName for
 * command and measure-time keys, and GetEventTypeAsString for the type label.
 */
using Welvidex.Analytics;
using System;
using System.Collections.Generic;

namespace Welvidex.Protection.Managed
{
    public partial class TelemetryEventCs
    {
        protected string name;
        protected string applicationName;
        protected string applicationVersion;
        protected string module;
        protected string umn;
        protected string engagementTime;
        protected EventTypeCs type;
        protected string language;
        protected long threadId;
        protected Dictionary<string, string> parameters;

        public virtual Dictionary<string, string> GetParameters()
        {
            return parameters;
        }

        public virtual string GetName()
        {
            return name;
        }

        public virtual void SetName(string name)
        {
            this.name = name;
        }

        public virtual EventTypeCs GetEventType()
        {
            return type;
        }

        /// <summary>
        /// Stores a parameter only when both key and value are non-null, overwriting an existing
        /// key; parameters must already exist, unlike SetEngagementTime, which checks it.
        /// </summary>
        internal virtual void SetParameter(string key, string value)
        {
            if (key != null && value != null)
            {
                if (parameters.ContainsKey(key))
                {
                    parameters[key] = value;
                }
                else
                {
                    parameters.Add(key, value);
                }

                GC.KeepAlive(this);
            }
            else
            {
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// On a miss or a null key it returns false and leaves value as the caller set it, which is
        /// why callers initialise value first.
        /// </summary>
        public virtual bool GetParameter(string key, ref string value)
        {
            if (key != null && parameters.ContainsKey(key))
            {
                value = parameters[key];
                GC.KeepAlive(this);
                return true;
            }

            GC.KeepAlive(this);
            return false;
        }

        /// <summary>
        /// Parses the stored string with DateTime.TryParse using the current culture; when
        /// engagementTime is null, date is not written and the result is false.
        /// </summary>
        public virtual bool GetEngagementTime(ref DateTime date)
        {
            bool parsed;
            if (engagementTime != null && DateTime.TryParse(engagementTime, out date))
            {
                parsed = true;
            }
            else
            {
                parsed = false;
            }

            GC.KeepAlive(this);
            return parsed;
        }

        /// <summary>
        /// Keeps millisecond precision in a fixed year-month-day hour:minute:second.millisecond
        /// pattern and mirrors it into the engagement_time parameter when the map exists, so the
        /// field and the parameter stay equal.
        /// </summary>
        public virtual void SetEngagementTime(DateTime date)
        {
            engagementTime = date.ToString("yyyy-MM-dd HH:mm:ss.fff");
            if (parameters != null)
            {
                if (parameters.ContainsKey("engagement_time"))
                {
                    parameters["engagement_time"] = engagementTime;
                }
                else
                {
                    parameters.Add("engagement_time", engagementTime);
                }
            }

            GC.KeepAlive(this);
        }

        public virtual long GetThreadId()
        {
            return threadId;
        }

        /// <summary>
        /// The base event is neither a start nor an end event; subclasses override these to return
        /// true and fill command with a key built by FormatEventName.
        /// </summary>
        public virtual bool IsOngoingEvent(ref string command)
        {
            command = null;
            return false;
        }

        public virtual bool IsEndEvent(ref string command)
        {
            command = null;
            return false;
        }

        public virtual bool IsLaunchAppEvent()
        {
            return false;
        }

        /// <summary>
        /// param1 to param3 are plain keys in the parameter map and follow the null rules of
        /// SetParameter and GetParameter.
        /// </summary>
        public virtual void SetParam1(string value)
        {
            SetParameter("param1", value);
        }

        public virtual bool GetParam1(ref string value)
        {
            return GetParameter("param1", ref value);
        }

        public virtual void SetParam2(string value)
        {
            SetParameter("param2", value);
        }

        public virtual bool GetParam2(ref string value)
        {
            return GetParameter("param2", ref value);
        }

        public virtual void SetParam3(string value)
        {
            SetParameter("param3", value);
        }

        public virtual bool GetParam3(ref string value)
        {
            return GetParameter("param3", ref value);
        }

        /// <summary>
        /// Builds a name from a prefix (run_cmd, or measure_time for MeasureTime) plus the parts
        /// the mode asks for, skipping null or whitespace parts. For example, RunCommand with
        /// eIncludeCommandNameAndModule, save and editor gives run_cmd_save_editor, and a blank
        /// command name gives run_cmd_editor; modes without an arm return the bare prefix.
        /// </summary>
        public static string FormatEventName(EventTypeCs eventType, CmdEventNamingModeCs namingMode, string commandName, string module)
        {
            string prefix = "run_cmd";
            if (eventType == EventTypeCs.MeasureTime)
            {
                prefix = "measure_time";
            }

            return namingMode switch
            {
                CmdEventNamingModeCs.eIncludeCommandName => prefix + (string.IsNullOrWhiteSpace(commandName) ? "" : ("_" + commandName)),
                CmdEventNamingModeCs.eIncludeModule => prefix + (string.IsNullOrWhiteSpace(module) ? "" : ("_" + module)),
                CmdEventNamingModeCs.eIncludeCommandNameAndModule => prefix + (string.IsNullOrWhiteSpace(commandName) ? "" : ("_" + commandName)) + (string.IsNullOrWhiteSpace(module) ? "" : ("_" + module)),
                _ => prefix,
            };
        }

        /// <summary>
        /// Unlisted types map to unknown.
        /// </summary>
        public static string GetEventTypeAsString(EventTypeCs type)
        {
            return type switch
            {
                EventTypeCs.LaunchApp => "launch_app",
                EventTypeCs.RunCommand => "run_cmd",
                EventTypeCs.MeasureTime => "measure_time",
                EventTypeCs.ActivateLicense => "activate_license",
                EventTypeCs.ReturnLicense => "return_license",
                EventTypeCs.ActivateTrial => "activate_trial",
                EventTypeCs.BorrowLicense => "borrow_license",
                EventTypeCs.NamedUserLogin => "named_user_login",
                EventTypeCs.NamedUserLogoff => "named_user_logoff",
                _ => "unknown",
            };
        }
    }
}
