/*
 * Base for NLog setup. Subclasses build the LoggingConfiguration, and Configure installs it
 * globally and stops NLog from throwing its own exceptions. ChangeSettings reruns Configure so
 * changed debug-logging settings take effect. GetFileName gives the log path inside the configured
 * folder, or an empty string when debug logging is off.
 */
namespace CyvaVan.Common.Shared.Logger
{
    using System;
    using CyvaVan.Common.Shared.Settings;
    using NLog;
    using NLog.Config;
    using NLog.Layouts;
    using NLog.Targets;
    using NLog.Targets.Wrappers;

    public abstract class NLogConfigurator
    {
        /// <summary>
        /// 100 × 1024 × 1024 = 104,857,600 bytes.
        /// </summary>
        protected const int ArchiveAboveSize = 1024 * 1024 * 100;

        protected const int MaxArchiveFiles = 1;

        protected readonly IContainsDebugLoggingSettings Settings;

        protected NLogConfigurator(IContainsDebugLoggingSettings settings)
        {
            this.Settings = settings;
        }

        public void Configure()
        {
            LogManager.Configuration = this.PrepareConfiguration();
            LogManager.ThrowExceptions = false;
        }

        public void ChangeSettings()
        {
            this.Configure();
        }

        protected abstract LoggingConfiguration PrepareConfiguration();

        protected string GetFileName(string filename)
        {
            string loggingFolder = (this.Settings.DebugLogging.LoggingFolder ?? string.Empty).Replace(":\\", ":\\\\").Replace(":/", "://");

            if (!this.Settings.DebugLogging.EnableDebugLogging)
            {
                return string.Empty;
            }

            return System.IO.Path.Combine(loggingFolder, filename);
        }
    }
}
