/*
 * Mutable debug-logging switch plus a folder string for log output.
 */
namespace CyvaVan.Common.Shared.Settings
{
    public interface IDebugLoggingSettings
    {
        bool EnableDebugLogging { get; set; }
        string LoggingFolder { get; set; }
    }
}
