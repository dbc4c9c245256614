/*
 * Contract for objects exposing debug-logging settings for service interaction.
 */
namespace CyvaVan.Common.Shared.Settings
{
    public interface IContainsDebugLoggingServiceInteractionSettings
    {
        IDebugLoggingServiceInteractionSettings DebugLoggingServiceInteraction { get; }
    }
}
