/*
 * Builds the NLog configuration for the service from the debug-logging settings.
 * PrepareConfiguration creates one empty LoggingConfiguration and passes it through four setup
 * steps, and each step adds its own target and the logger-name rules that feed it. The colored
 * console target is always registered. The trace, error and messaging files are only added when
 * debug logging is enabled. No rule is marked final, so a logger whose name matches several
 * patterns writes to every matching target.
 */
using CyvaVan.Common.Shared.Logger;
using CyvaVan.Common.Shared.Settings;
using NLog;
using NLog.Config;
using NLog.Targets;
using System;

namespace CyvaVan.Service.Common.Logger
{
    public class ServiceNLogConfigurator : NLogConfigurator
    {
        private const string ServiceTraceFileName = "Service_Trace.log";

        /// <summary>
        /// In the trace file an exception gets only its type and message, plus a pointer to the
        /// error file, which holds the full exception text.
        /// </summary>
        private const string ServiceTraceLayout =
            "${longdate} | ${threadid} | ${uppercase:${level}}: ${logger:shortName=true} | ${message} ${onexception:inner=An exception }${exception:format=Type:maxInnerExceptionLevel=0}${onexception:inner= (}${exception:format=Message}${onexception:inner=) has occurred. Please see the errors log file for details.}";

        private const string ServiceErrorFileName = "Service_Error.log";
        /// <summary>
        /// The error layout adds machine name and assembly version, and renders the whole exception
        /// with ToString on a new line so stack traces stay readable.
        /// </summary>
        private const string ServiceErrorsLayout = "${longdate} | ${threadid} | ${machinename} | ${assembly-version} | " +
                                                   "${logger:shortName=true} | ${message} ${onexception:inner=${newline}}${exception:format=tostring}${newline}";

        private const string ServiceInteractionFileName = "Service_Messaging.log";

        private const string ServiceInteractionLayout =
            "${longdate} | ${message} ${onexception:inner=${newline}}${exception:format=tostring}${newline}";

        private const string ConsoleName = "consoleLog";
        private const string ConsoleLayout = "${logger:shortName=true}: ${message} ${exception:format=tostring}";

        /// <summary>
        /// Shared by all three file targets, so they archive in the same way.
        /// </summary>
        private const ArchiveNumberingMode ArchiveNumbering = ArchiveNumberingMode.Rolling;

        public ServiceNLogConfigurator(IContainsDebugLoggingSettings settings)
            : base(settings)
        {
        }

        /// <summary>
        /// The console target is registered whatever the settings say, so with debug logging off
        /// the console is the only output.
        /// </summary>
        protected override LoggingConfiguration PrepareConfiguration()
        {
            var config = new LoggingConfiguration();
            SetupServiceTraceLog(config);
            SetupConsoleLog(config);
            SetupServiceErrorLog(config);
            SetupServiceInteractionLog(config);
            return config;
        }

        private void SetupServiceErrorLog(LoggingConfiguration config)
        {
            // The error file only exists while debug logging is on, and it receives Error and
            // above from the namespaces below.
            if (Settings.DebugLogging.EnableDebugLogging)
            {
                var fileTarget = new FileTarget();
                fileTarget.Name = ServiceErrorFileName;
                fileTarget.FileName = GetFileName(ServiceErrorFileName);
                fileTarget.Layout = ServiceErrorsLayout;
                // With one archive kept, each file log uses at most about twice this size on disk:
                // the live file plus one rolled archive.
                fileTarget.ArchiveAboveSize = 104857600; // 100MB
                fileTarget.MaxArchiveFiles = 1; // 1 archive file
                fileTarget.ArchiveNumbering = ArchiveNumbering;

                config.AddTarget(ServiceErrorFileName, fileTarget);

                var fileRule = new LoggingRule("CyvaVan.Service.*", LogLevel.Error, fileTarget);
                config.LoggingRules.Add(fileRule);

                LoggingRule loggingRule = new LoggingRule("CyvaVan.Module.*", LogLevel.Error, fileTarget);
                config.LoggingRules.Add(loggingRule);

                LoggingRule loggingRule2 = new LoggingRule("CyvaVan.Common.*", LogLevel.Error, fileTarget);
                config.LoggingRules.Add(loggingRule2);

                LoggingRule loggingRule3 = new LoggingRule("CyvaVan.Devices.*", LogLevel.Error, fileTarget);
                config.LoggingRules.Add(loggingRule3);

                // The SiUSBXpWrapper namespace is routed only to this error file, so its errors
                // are not written to the trace file or the console.
                LoggingRule loggingRule4 = new LoggingRule("SiUSBXpWrapper.*", LogLevel.Error, fileTarget);
                config.LoggingRules.Add(loggingRule4);
            }
        }

        /// <summary>
        /// The console also takes the LinkService and DeviceCache namespaces at Info and above,
        /// which the trace file does not include.
        /// </summary>
        private void SetupConsoleLog(LoggingConfiguration config)
        {
            var consoleTarget = new ColoredConsoleTarget();
            consoleTarget.Name = ConsoleName;
            consoleTarget.Layout = ConsoleLayout;

            config.AddTarget(ConsoleName, consoleTarget);

            var serviceRule = new LoggingRule("CyvaVan.Service.*", LogLevel.Info, consoleTarget);
            config.LoggingRules.Add(serviceRule);

            LoggingRule loggingRule = new LoggingRule("CyvaVan.LinkService.*", LogLevel.Info, consoleTarget);
            config.LoggingRules.Add(loggingRule);

            LoggingRule loggingRule2 = new LoggingRule("CyvaVan.DeviceCache.*", LogLevel.Info, consoleTarget);
            config.LoggingRules.Add(loggingRule2);

            LoggingRule loggingRule3 = new LoggingRule("CyvaVan.Module.*", LogLevel.Info, consoleTarget);
            config.LoggingRules.Add(loggingRule3);

            LoggingRule loggingRule4 = new LoggingRule("CyvaVan.Common.*", LogLevel.Info, consoleTarget);
            config.LoggingRules.Add(loggingRule4);

            LoggingRule loggingRule5 = new LoggingRule("CyvaVan.Devices.*", LogLevel.Info, consoleTarget);
            config.LoggingRules.Add(loggingRule5);

        }

        /// <summary>
        /// The trace file collects Info and above from the Service, Module, Common and Devices
        /// namespaces while debug logging is on.
        /// </summary>
        private void SetupServiceTraceLog(LoggingConfiguration config)
        {
            if (Settings.DebugLogging.EnableDebugLogging)
            {
                var fileTarget = new FileTarget();
                fileTarget.Name = ServiceTraceFileName;
                fileTarget.FileName = GetFileName(ServiceTraceFileName);
                fileTarget.Layout = ServiceTraceLayout;
                fileTarget.ArchiveAboveSize = 104857600; // 100MB
                fileTarget.MaxArchiveFiles = 1; // 1 archive file
                fileTarget.ArchiveNumbering = ArchiveNumbering;

                config.AddTarget(ServiceTraceFileName, fileTarget);

                var info = new LoggingRule("CyvaVan.Service.*", LogLevel.Info, fileTarget);
                config.LoggingRules.Add(info);

                LoggingRule loggingRule = new LoggingRule("CyvaVan.Module.*", LogLevel.Info, fileTarget);
                config.LoggingRules.Add(loggingRule);

                LoggingRule loggingRule2 = new LoggingRule("CyvaVan.Common.*", LogLevel.Info, fileTarget);
                config.LoggingRules.Add(loggingRule2);

                LoggingRule loggingRule3 = new LoggingRule("CyvaVan.Devices.*", LogLevel.Info, fileTarget);
                config.LoggingRules.Add(loggingRule3);
            }
        }

        /// <summary>
        /// Info-level messaging goes to its own file. Loggers under CyvaVan.Common.Connection also
        /// match CyvaVan.Common.*, so their messages appear in the trace file as well.
        /// </summary>
        private void SetupServiceInteractionLog(LoggingConfiguration config)
        {
            if (Settings.DebugLogging.EnableDebugLogging)
            {
                var fileTarget = new FileTarget();
                fileTarget.Name = ServiceInteractionFileName;
                fileTarget.FileName = GetFileName(ServiceInteractionFileName);
                fileTarget.Layout = ServiceInteractionLayout;
                fileTarget.ArchiveAboveSize = 104857600; // 100MB
                fileTarget.MaxArchiveFiles = 1; // 1 archive file
                fileTarget.ArchiveNumbering = ArchiveNumbering;

                config.AddTarget(ServiceInteractionFileName, fileTarget);

                var serviceRule = new LoggingRule("CyvaVan.LinkService.*", LogLevel.Info, fileTarget);
                config.LoggingRules.Add(serviceRule);

                LoggingRule loggingRule = new LoggingRule("CyvaVan.Common.Connection.*", LogLevel.Info, fileTarget);
                config.LoggingRules.Add(loggingRule);
            }
        }
    }
}
