/*
 * Decides whether received or sent messages may be logged, and maps a message string to a string.
 */
namespace CyvaVan.Common.Shared.Settings
{
    public interface IDebugLoggingServiceInteractionSettings
    {
        string GetMessage(string message);
        bool CanLogReceived();
        bool CanLogSent();
    }
}
