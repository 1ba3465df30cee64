/*
 * Defines the concrete telemetry event types; each passes a fixed name and EventTypeCs to the base
 * constructor along with application name, version, module, language and UMN. The license events
 * add serial_number and activation_id parameters, while the command and measure-time events add
 * their name under cmd_name or measure_time_name. Start and end variants of a command or timing
 * share one event name and type. They differ only in whether they override IsOngoingEvent or
 * IsEndEvent, and both return the same composite key for the same name and module.
 */
using Welvidex.Analytics;
using System;

namespace Welvidex.Protection.Managed
{
    /// <summary>
    /// The license events pass an empty module; serial number and activation id are kept in public
    /// fields and in the parameter map, and Add stores them even when null, unlike SetParameter.
    /// </summary>
    public class ActivateLicenseTelemetryEventCs : TelemetryEventCs
    {
        public string serialNumber = string.Empty;
        public string activationId = string.Empty;

        public ActivateLicenseTelemetryEventCs(string applicationName, string applicationVersion, string serialNumber, string activationId, string language, string umn) : base("activate_license", EventTypeCs.ActivateLicense, applicationName, applicationVersion, string.Empty, language, umn)
        {
            this.serialNumber = serialNumber;
            this.activationId = activationId;
            parameters.Add("serial_number", serialNumber);
            parameters.Add("activation_id", activationId);
            GC.KeepAlive(this);
        }
    }
    public class ReturnLicenseTelemetryEventCs : TelemetryEventCs
    {
        public string serialNumber = string.Empty;
        public string activationId = string.Empty;

        public ReturnLicenseTelemetryEventCs(string applicationName, string applicationVersion, string serialNumber, string activationId, string language, string umn) : base("return_license", EventTypeCs.ReturnLicense, applicationName, applicationVersion, string.Empty, language, umn)
        {
            this.serialNumber = serialNumber;
            this.activationId = activationId;
            parameters.Add("serial_number", serialNumber);
            parameters.Add("activation_id", activationId);
            GC.KeepAlive(this);
        }
    }
    /// <summary>
    /// Carries only the common base data, with no extra parameters.
    /// </summary>
    public class ActivateTrialTelemetryEventCs : TelemetryEventCs
    {
        public ActivateTrialTelemetryEventCs(string applicationName, string applicationVersion, string language, string umn) : base("activate_trial", EventTypeCs.ActivateTrial, applicationName, applicationVersion, string.Empty, language, umn)
        {
        }
    }
    public class BorrowLicenseTelemetryEventCs : TelemetryEventCs
    {
        public string serialNumber = string.Empty;
        public string activationId = string.Empty;

        public BorrowLicenseTelemetryEventCs(string applicationName, string applicationVersion, string serialNumber, string activationId, string language, string umn) : base("borrow_license", EventTypeCs.BorrowLicense, applicationName, applicationVersion, string.Empty, language, umn)
        {
            this.serialNumber = serialNumber;
            this.activationId = activationId;
            parameters.Add("serial_number", serialNumber);
            parameters.Add("activation_id", activationId);
            GC.KeepAlive(this);
        }
    }
    public partial class LaunchAppTelemetryEventCs : TelemetryEventCs
    {
        /// <summary>
        /// Marks launch-app events for code that checks IsLaunchAppEvent; every other type keeps
        /// the base false.
        /// </summary>
        public override bool IsLaunchAppEvent()
        {
            return true;
        }
    }
    public class StartCommandTelemetryEventCs : TelemetryEventCs
    {
        /// <summary>
        /// With eMinimal the event name is the bare run_cmd prefix, so every command start shares
        /// one event name and the command itself travels in the cmd_name parameter.
        /// </summary>
        public StartCommandTelemetryEventCs(string applicationName, string applicationVersion, string commandName, string module, string language, string umn) : base(FormatEventName(EventTypeCs.RunCommand, CmdEventNamingModeCs.eMinimal, commandName, module), EventTypeCs.RunCommand, applicationName, applicationVersion, module, language, umn)
        {
            parameters.Add("cmd_name", commandName);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Rebuilds the key from the stored cmd_name and the module field; for command save in
        /// module editor this gives run_cmd_save_editor, the same key CommandTelemetryEventCs
        /// reports from IsEndEvent.
        /// </summary>
        public override bool IsOngoingEvent(ref string command)
        {
            string value = string.Empty;
            GetParameter("cmd_name", ref value);
            command = FormatEventName(EventTypeCs.RunCommand, CmdEventNamingModeCs.eIncludeCommandNameAndModule, value, module);
            GC.KeepAlive(this);
            return true;
        }
    }
    public class CommandTelemetryEventCs : TelemetryEventCs
    {
        /// <summary>
        /// Same name, type and parameter as the start event; only the IsEndEvent override tells the
        /// two apart.
        /// </summary>
        public CommandTelemetryEventCs(string applicationName, string applicationVersion, string commandName, string module, string language, string umn) : base(FormatEventName(EventTypeCs.RunCommand, CmdEventNamingModeCs.eMinimal, commandName, module), EventTypeCs.RunCommand, applicationName, applicationVersion, module, language, umn)
        {
            parameters.Add("cmd_name", commandName);
            GC.KeepAlive(this);
        }

        public override bool IsEndEvent(ref string command)
        {
            string value = string.Empty;
            GetParameter("cmd_name", ref value);
            command = FormatEventName(EventTypeCs.RunCommand, CmdEventNamingModeCs.eIncludeCommandNameAndModule, value, module);
            GC.KeepAlive(this);
            return true;
        }
    }
    public class StartMeasureTimeTelemetryEventCs : TelemetryEventCs
    {
        public StartMeasureTimeTelemetryEventCs(string applicationName, string applicationVersion, string measureTimeName, string module, string language, string umn) : base(FormatEventName(EventTypeCs.MeasureTime, CmdEventNamingModeCs.eMinimal, measureTimeName, module), EventTypeCs.MeasureTime, applicationName, applicationVersion, module, language, umn)
        {
            parameters.Add("measure_time_name", measureTimeName);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The parameter is named measureTimeName but receives the composite key, for example
        /// measure_time_load_editor for name load in module editor.
        /// </summary>
        public override bool IsOngoingEvent(ref string measureTimeName)
        {
            string value = string.Empty;
            GetParameter("measure_time_name", ref value);
            measureTimeName = FormatEventName(EventTypeCs.MeasureTime, CmdEventNamingModeCs.eIncludeCommandNameAndModule, value, module);
            GC.KeepAlive(this);
            return true;
        }
    }
    public class MeasureTimeTelemetryEventCs : TelemetryEventCs
    {
        /// <summary>
        /// The event name is the bare measure_time prefix; the timing name travels in
        /// measure_time_name.
        /// </summary>
        public MeasureTimeTelemetryEventCs(string applicationName, string applicationVersion, string measureTimeName, string module, string language, string umn) : base(FormatEventName(EventTypeCs.MeasureTime, CmdEventNamingModeCs.eMinimal, measureTimeName, module), EventTypeCs.MeasureTime, applicationName, applicationVersion, module, language, umn)
        {
            parameters.Add("measure_time_name", measureTimeName);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns the same measure_time key as the start event for the same name and module.
        /// </summary>
        public override bool IsEndEvent(ref string measureTimeName)
        {
            string value = string.Empty;
            GetParameter("measure_time_name", ref value);
            measureTimeName = FormatEventName(EventTypeCs.MeasureTime, CmdEventNamingModeCs.eIncludeCommandNameAndModule, value, module);
            GC.KeepAlive(this);
            return true;
        }
    }
}
