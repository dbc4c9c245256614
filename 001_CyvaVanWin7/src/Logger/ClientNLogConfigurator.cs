/*
 * Builds the client's NLog configuration from two rolling file targets: a trace log that takes
 * every level and an error log that takes only Error and Fatal. PrepareConfiguration overrides the
 * base configurator's hook and wires the trace target first, then the error target. Both targets
 * get rules for loggers under CyvaVan.Win7 and CyvaVan.Core. No rule is marked final, so an error
 * reaches both files. The trace entry names only the exception and points the reader to the error
 * log, while the error entry carries the full exception text.
 */
namespace CyvaVan.Win7.Logger
{
    using CyvaVan.Common.Shared.Logger;
    using CyvaVan.Core.Services;

    using global::NLog;
    using global::NLog.Config;
    using global::NLog.Targets;

    /// <summary>
    /// Builds the NLog setup from two file targets, a trace log and an error log. Each target gets
    /// rules for loggers under both CyvaVan.Win7 and CyvaVan.Core.
    /// </summary>
    public class ClientNLogConfigurator : NLogConfigurator
    {
        private const string ClientTraceFileName = "Client_Trace.log";

        /// <summary>
        /// When an exception is attached, each onexception piece adds its text, giving "An
        /// exception &lt;Type&gt; (&lt;Message&gt;) has occurred..." after the message.
        /// maxInnerExceptionLevel=0 limits the type to the outermost exception. Without an
        /// exception, the entry ends right after the message.
        /// </summary>
        private const string ClientTraceLayout = "${longdate} | ${threadid} | " +
                                            "${uppercase:${level}}: " + "" +
                                            "${logger:shortName=true} | " +
                                            "${message} "
                                            + "${onexception:inner=An exception }"
                                            + "${exception:format=Type:maxInnerExceptionLevel=0}" +
                                            "${onexception:inner= (}" +
                                            "${exception:format=Message}" +
                                            "${onexception:inner=) has occurred. Please see the " +
                                            "errors log file for details.}";

        private const string ClientErrorFileName = "Client_Error.log";

        /// <summary>
        /// Adds machine name and assembly version that the trace layout lacks, and puts the
        /// exception's full ToString text on its own line. The final newline leaves a blank line
        /// between entries.
        /// </summary>
        private const string ClientErrorLayout = "${longdate} | ${threadid} | " +
                                           "${machinename} | " +
                                           "${assembly-version} | " +
                                           "${logger:shortName=true} | " +
                                           "${message} " +
                                           "${onexception:inner=${newline}}"
                                           + "${exception:format=tostring}" +
                                           "${newline}";

        /// <summary>
        /// With rolling numbering and MaxArchiveFiles = 1, only the most recent archive survives
        /// each roll-over.
        /// </summary>
        private const ArchiveNumberingMode ArchiveNumbering = ArchiveNumberingMode.Rolling;

        public ClientNLogConfigurator(IAppSettings settings) : base(settings)
        {
        }

        protected override LoggingConfiguration PrepareConfiguration()
        {
            var configuration = new LoggingConfiguration();
            this.SetupClientTraceLog(configuration);
            this.SetupClientErrorLog(configuration);

            return configuration;
        }

        private void SetupClientErrorLog(LoggingConfiguration config)
        {
            // 104857600 bytes is 100 × 1024 × 1024, so the file is archived once it passes 100
            // MiB.
            var fileTarget = new FileTarget
            {
                Name = ClientErrorFileName,
                FileName = this.GetFileName(ClientErrorFileName),
                Layout = ClientErrorLayout,
                ArchiveAboveSize = 104857600L,
                MaxArchiveFiles = 1,
                ArchiveNumbering = ArchiveNumbering
            };

            // The target is registered under the same constant used for its Name.
            config.AddTarget(ClientErrorFileName, fileTarget);

            // The ".*" wildcard matches every logger whose name starts with "CyvaVan.Win7.", and
            // Error is the minimum level, so Error and Fatal pass.
            var errorsRule = new LoggingRule("CyvaVan.Win7.*", LogLevel.Error, fileTarget);

            config.LoggingRules.Add(errorsRule);

            var loggingRule = new LoggingRule("CyvaVan.Core.*", LogLevel.Error, fileTarget);

            config.LoggingRules.Add(loggingRule);
        }

        private void SetupClientTraceLog(LoggingConfiguration config)
        {
            var fileTarget = new FileTarget
            {
                Name = ClientTraceFileName,
                FileName = this.GetFileName(ClientTraceFileName),
                Layout = ClientTraceLayout,
                ArchiveAboveSize = 104857600L,
                MaxArchiveFiles = 1,
                ArchiveNumbering = ArchiveNumbering
            };

            config.AddTarget(ClientTraceFileName, fileTarget);

            // Trace is the lowest level, so every entry from matching loggers lands here, errors
            // included.
            var traceRule = new LoggingRule("CyvaVan.Win7.*", LogLevel.Trace, fileTarget);

            config.LoggingRules.Add(traceRule);

            var loggingRule = new LoggingRule("CyvaVan.Core.*", LogLevel.Trace, fileTarget);

            config.LoggingRules.Add(loggingRule);
        }
    }
}
