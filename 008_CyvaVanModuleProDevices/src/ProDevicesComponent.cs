/*
 * Fans each service call out to the two pro device families: Antigua, built here from the
 * communication provider and the initial settings monitor, and Barbuda, any IHidDevicesFamily.
 * Reading sensors waits on both families together. Control, firmware, LED, fan, group and preset
 * calls go to one or both families and return a completed task at once. Barbuda is handed every
 * control message, while Antigua's handling is chosen by the temperature index type decoded from
 * the message's path token.
 */
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization.ProDevices;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Module.HidDevices;
using CyvaVan.Module.HidDevices.Barbuda.Core;
using CyvaVan.Module.HidDevices.Barbuda.Device;
using CyvaVan.Module.ProDevices.Antigua;
using HumanInterfaceDevice;

namespace CyvaVan.Module.ProDevices
{
    /// <summary>
    /// The units the service routes as pro devices, with their bootloaders: Antigua, and the
    /// Barbuda units of the HID devices' module.
    /// </summary>
    public class ProDevicesComponent : IProDevicesComponent, IControlLedComponent, IControlFansComponent, IGroupsControlled, IPresetable
    {
        private readonly AntiguaDeviceComponent antiguaComponent;
        private readonly IHidDevicesFamily barbudaComponent;

        /// <summary>
        /// Builds the default Barbuda stack: a HID device manager behind a cache, an enumerator
        /// over that cache, and the Barbuda component on top.
        /// </summary>
        public ProDevicesComponent(IProDeviceCommunicationProvider communicator, IInitialDevicesSettingsMonitor initialDeviceMonitor)
            : this(communicator, initialDeviceMonitor, new BarbudaDeviceComponent(new BarbudaDevicesEnumerator(new HidDevicesCache(new HidDeviceManager()))))
        {
        }

        /// <summary>
        /// The internal overload, visible to the CyvaVan.Tests assembly, takes any
        /// IHidDevicesFamily in place of the default Barbuda stack.
        /// </summary>
        internal ProDevicesComponent(IProDeviceCommunicationProvider communicator, IInitialDevicesSettingsMonitor initialDeviceMonitor, IHidDevicesFamily barbudaComponent)
        {
            this.antiguaComponent = new AntiguaDeviceComponent(communicator, initialDeviceMonitor);
            this.barbudaComponent = barbudaComponent;
        }

        /// <summary>
        /// A failing family does not keep the other one from being read.
        /// </summary>
        public Task Accept(ISensorVisitor visitor)
        {
            return Task.WhenAll(this.antiguaComponent.Accept(visitor), this.barbudaComponent.Accept(visitor));
        }

        /// <summary>
        /// Data whose path names the external temperature carries a temperature for an LED
        /// group; any other data is a request.
        /// </summary>
        public Task ProcessControlData(DeviceCommunicationData data)
        {
            // Barbuda gets the data first, whatever its path; Antigua then gets it either as an
            // external temperature or as a request, never both.
            this.barbudaComponent.ProcessControlData(data);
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
            this.barbudaComponent.UpdateFirmware(data, progressDataVisitor);
            return CompletedTask.Empty;
        }

        public Task SetAllLeds(IReadableSettings settings, RgbColor color)
        {
            this.antiguaComponent.SetAllLeds(settings, color);
            this.barbudaComponent.SetAllLeds(settings, color);
            return CompletedTask.Empty;
        }

        /// <summary>
        /// Only Barbuda has its fans set; Antigua is not called.
        /// </summary>
        public Task SetAllFans100Percents()
        {
            this.barbudaComponent.SetAllFans100Percents();
            return CompletedTask.Empty;
        }

        public void RegisterGroups(IGroupsService groups)
        {
            // The groups are stored in the process-wide GroupsServiceProvider singleton before
            // Barbuda registers them, so code that reads the singleton sees this service.
            GroupsServiceProvider.Instance.GroupsService = groups;
            this.barbudaComponent.RegisterGroups(groups);
        }

        public void SetDevicePreset()
        {
            // Only Antigua takes the preset.
            this.antiguaComponent.SetDevicePreset();
        }
    }
}
