using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CyvaVan.Common;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Antigua;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Antigua;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Module.HidDevices.Antigua.Interface;

namespace CyvaVan.Module.HidDevices.Antigua.Core
{
    /// <summary>
    /// Reaches every lighting controller by index, opening each one for a single operation under
    /// the device lock and disposing it right after.
    /// </summary>
    internal class AntiguaDeviceComponent : IHidDevicesFamily
    {
        private readonly IAntiguaDevicesEnumerator devicesEnumerator;

        private IGroupsService groupsService;

        public AntiguaDeviceComponent(IAntiguaDevicesEnumerator devicesEnumerator)
        {
            this.devicesEnumerator = devicesEnumerator;
        }

        /// <summary>
        /// Controllers, then bootloaders, which report their version under the firmware version
        /// token. Errors are thrown together at the end.
        /// </summary>
        public async Task Accept(ISensorVisitor visitor)
        {
            var exceptions = new List<Exception>();
            for (int i = 0; i < this.devicesEnumerator.DevicesCount; ++i)
            {
                using (new ElmetecThreadDevicesGuardLock())
                {
                    try
                    {
                        using (var device = this.devicesEnumerator.OpenAntiguaDevice(i))
                        {
                            device.UpdateExternalTemperature(this.groupsService);
                            await device.Accept(visitor, this.groupsService);
                        }
                    }
                    catch (Exception exception)
                    {
                        exceptions.Add(exception);
                    }
                }
            }

            for (int i = 0; i < this.devicesEnumerator.BootloaderDevicesCount; ++i)
            {
                using (new ElmetecThreadDevicesGuardLock())
                {
                    try
                    {
                        using (var device = this.devicesEnumerator.OpenAntiguaBootloaderDevice(i))
                        {
                            visitor.Visit(new[] { new DeviceCommunicationData(new DeviceInstance(AntiguaDeviceDefinition.BootloaderDistinguishInfo, device.Serial), AntiguaPathTokenParser.Instance.CreateToken(AntiguaSensorType.FirmwareVersion), ByteDataSerializer.ConvertToBytes(device.BootloaderVersion)) });
                        }
                    }
                    catch (Exception exception)
                    {
                        exceptions.Add(exception);
                    }
                }
            }

            if (exceptions.Count > 0)
            {
                throw new AggregateException(exceptions);
            }
        }

        /// <summary>
        /// Goes to every controller whose serial is the request's.
        /// </summary>
        public void ProcessControlData(DeviceCommunicationData data)
        {
            if (data.DeviceInfo.DeviceTypeInfo.Equals(AntiguaDeviceDefinition.DistinguishInfo))
            {
                for (int i = 0; i < this.devicesEnumerator.DevicesCount; i++)
                {
                    using (new ElmetecThreadDevicesGuardLock())
                    using (var device = this.devicesEnumerator.OpenAntiguaDevice(i))
                    {
                        if (device.Serial == data.DeviceInfo.SerialNumber)
                        {
                            device.ProcessControlData(data);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The controller drives LEDs only; it has no fans.
        /// </summary>
        public void SetAllFans100Percents()
        {
        }

        public void SetAllLeds(IReadableSettings settings, RgbColor color)
        {
            for (int i = 0; i < this.devicesEnumerator.DevicesCount; i++)
            {
                using (new ElmetecThreadDevicesGuardLock())
                using (var device = this.devicesEnumerator.OpenAntiguaDevice(i))
                {
                    device.SetAllLeds(settings, color);
                }
            }
        }

        public void RegisterGroups(IGroupsService groups)
        {
            this.groupsService = groups;
        }

        /// <summary>
        /// The payload is the firmware file path; it is written to every bootloader present, with
        /// progress and errors reported under the bootloader's serial.
        /// </summary>
        public void UpdateFirmware(DeviceCommunicationData data, ISensorVisitor progressDataVisitor)
        {
            if (data.DeviceInfo.DeviceTypeInfo.Equals(AntiguaDeviceDefinition.BootloaderDistinguishInfo))
            {
                var filePath = ByteDataDeserializer.ConvertStringFromBytes(data.Data);
                for (int i = 0; i < this.devicesEnumerator.BootloaderDevicesCount; i++)
                {
                    using (new ElmetecThreadDevicesGuardLock())
                    using (var bootloader = this.devicesEnumerator.OpenAntiguaBootloaderDevice(i))
                    {
                        var factory = new DeviceCommunicationDataFactory(new DeviceInstance(AntiguaDeviceDefinition.BootloaderDistinguishInfo, bootloader.Serial), AntiguaPathTokenParser.Instance);
                        bootloader.RunFirmwareUpdate(
                            filePath,
                            progress => progressDataVisitor.Visit(new[] { factory.CreateData(progress, BarbudaAntiguaFirmwareUpdateProgressType.PercentsCompleted) }),
                            status => progressDataVisitor.Visit(new[] { factory.CreateData(status, BarbudaAntiguaFirmwareUpdateProgressType.StatusMessage) })).Wait();
                    }
                }
            }
        }
    }
}
