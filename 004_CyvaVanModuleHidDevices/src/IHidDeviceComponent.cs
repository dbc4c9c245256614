using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Module.HidDevices
{
    /// <summary>
    /// The HID devices: their readings, control requests, all fans and LEDs at once, and firmware
    /// updates.
    /// </summary>
    public interface IHidDeviceComponent : IDeviceComponent, IControlLedComponent, IControlFansComponent, IFirmwareUpdateComponent, IGroupsControlled
    {
    }
}
