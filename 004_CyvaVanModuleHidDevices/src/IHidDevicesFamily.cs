using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;

namespace CyvaVan.Module.HidDevices
{
    /// <summary>
    /// The devices of one family; each ignores the requests for devices that are not its own.
    /// </summary>
    internal interface IHidDevicesFamily : IDeviceComponent, IGroupsControlled
    {
        void ProcessControlData(DeviceCommunicationData data);

        void SetAllFans100Percents();

        void SetAllLeds(IReadableSettings settings, RgbColor color);

        void UpdateFirmware(DeviceCommunicationData data, ISensorVisitor progressDataVisitor);
    }
}
