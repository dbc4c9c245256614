using CyvaVan.Common.Shared.Communication;

namespace CyvaVan.Module.ProDevices
{
    /// <summary>
    /// The pro protocol devices and their bootloaders.
    /// </summary>
    public interface IProDevicesComponent : IDeviceComponent, IDeviceControl, IFirmwareUpdateComponent
    {
    }
}
