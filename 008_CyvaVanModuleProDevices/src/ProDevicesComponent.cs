using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization.ProDevices;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Module.ProDevices.Antigua;

namespace CyvaVan.Module.ProDevices
{
    public class ProDevicesComponent : IProDevicesComponent, IControlLedComponent, IGroupsControlled, IPresetable
    {
        private readonly AntiguaDeviceComponent antiguaComponent;

        public ProDevicesComponent(IProDeviceCommunicationProvider communicator, IInitialDevicesSettingsMonitor initialDeviceMonitor)
        {
            this.antiguaComponent = new AntiguaDeviceComponent(communicator, initialDeviceMonitor);
        }

        public Task Accept(ISensorVisitor visitor)
        {
            return this.antiguaComponent.Accept(visitor);
        }

        /// <summary>
        /// Data whose path names the external temperature carries a temperature for an LED
        /// group; any other data is a request.
        /// </summary>
        public Task ProcessControlData(DeviceCommunicationData data)
        {
            if (ProDevicePathTokenParser.Instance.GetEnumValue<ProDeviceTempIndexType>(data.DevicePathToken) == ProDeviceTempIndexType.External)
            {
                this.antiguaComponent.ProcessExternalTemperatureData(data);
            }
            else
            {
                this.antiguaComponent.ProcessControlData(data);
            }

            return CompletedTask.Empty;
        }

        public Task UpdateFirmware(DeviceCommunicationData data, ISensorVisitor progressDataVisitor)
        {
            this.antiguaComponent.UpdateFirmware(data, progressDataVisitor);
            return CompletedTask.Empty;
        }

        public Task SetAllLeds(IReadableSettings settings, RgbColor color)
        {
            this.antiguaComponent.SetAllLeds(settings, color);
            return CompletedTask.Empty;
        }

        public void RegisterGroups(IGroupsService groups)
        {
            GroupsServiceProvider.Instance.GroupsService = groups;
        }

        public void SetDevicePreset()
        {
            this.antiguaComponent.SetDevicePreset();
        }
    }
}
