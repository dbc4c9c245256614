/*
 * A sensor that carries alert settings its dialog edits and saves.
 */
namespace CyvaVan.Core.ViewModels.Sensors
{
    public interface IHasNotificationOptions
    {
        NotificationOptionsViewModel NotificationOptions { get; }
    }
}
