/*
 * Contract for objects exposing debug-logging settings; IReadableSettings extends it.
 */
namespace CyvaVan.Common.Shared.Settings
{
    public interface IContainsDebugLoggingSettings
    {
        IDebugLoggingSettings DebugLogging { get; }
    }
}
