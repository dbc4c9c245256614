using HidSharp;

namespace CyvaVan.Module.ProDevices.Common
{
    /// <summary>
    /// Both methods return null for a HID device that cannot be set up now.
    /// </summary>
    internal interface IProDeviceFactory<TDevice, TBootloader>
    {
        TDevice CreateDevice(IProDevicesProviderBase provider, HidDevice device);

        TBootloader CreateBootloader(IProDevicesProviderBase provider, HidDevice device);
    }
}
