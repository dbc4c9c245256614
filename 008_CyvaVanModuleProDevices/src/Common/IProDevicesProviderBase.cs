using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Module.ProDevices.Common
{
    /// <summary>
    /// What a device or bootloader may ask of the provider that created it.
    /// </summary>
    internal interface IProDevicesProviderBase
    {
        void RemoveFromCache(string devicePath, DeviceInstance deviceInstance);

        void IgnoreWithTimeout(string devicePath);
    }
}
