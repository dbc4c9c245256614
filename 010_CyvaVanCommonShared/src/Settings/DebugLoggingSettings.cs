/*
 * Serializable debug logging options whose defaults turn logging on and put the log folder under
 * the machine-wide application data folder.
 */
using System;
using System.IO;

namespace CyvaVan.Common.Shared.Settings
{
    [Serializable]
    public class DebugLoggingSettings : IDebugLoggingSettings
    {
        public DebugLoggingSettings()
        {
            EnableDebugLogging = true;
            LoggingFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CLink4");
        }

        public bool EnableDebugLogging { get; set; }
        public string LoggingFolder { get; set; }
    }
}
