using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Module.HidDevices.Mocks
{
    /// <summary>
    /// The simulated devices, each reported in a visit of its own; requests go to the device
    /// whose instance they name.
    /// </summary>
    internal class FakeDevicesFamily : IHidDevicesFamily
    {
        public List<FakeHidDevice> Devices { get; } = new List<FakeHidDevice>();

        public Task Accept(ISensorVisitor visitor)
        {
            foreach (var device in this.Devices)
            {
                visitor.Visit(device.GetDeviceData().ToArray());
            }

            return CompletedTask.Empty;
        }

        public void ProcessControlData(DeviceCommunicationData data)
        {
            foreach (var device in this.Devices.Where(d => d.Instance == data.DeviceInfo))
            {
                device.ProcessControlData(data);
            }
        }

        public void SetAllFans100Percents()
        {
            this.Devices.ForEach(d => d.SetAllFans100Percents());
        }

        public void SetAllLeds(IReadableSettings settings, RgbColor color)
        {
            this.Devices.ForEach(d => d.SetAllLeds(color));
        }

        /// <summary>
        /// The simulated devices follow no groups.
        /// </summary>
        public void RegisterGroups(IGroupsService groups)
        {
        }

        /// <summary>
        /// The simulated devices have no bootloader to update.
        /// </summary>
        public void UpdateFirmware(DeviceCommunicationData data, ISensorVisitor progressDataVisitor)
        {
        }
    }
}
