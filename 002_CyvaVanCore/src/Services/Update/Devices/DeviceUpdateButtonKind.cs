/*
 * Four kinds of button used in device firmware updates.
 */
namespace CyvaVan.Core.Services.Update.Devices
{
    public enum DeviceUpdateButtonKind
    {
        OK,
        Cancel,
        Retry,
        Skip,
    }
}
