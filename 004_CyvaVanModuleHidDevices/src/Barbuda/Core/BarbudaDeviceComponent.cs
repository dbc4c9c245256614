/*
 * Bridges the Barbuda device enumerator to the wider HID device family. It reads all devices and
 * bootloaders into a sensor visitor, routes control data to the device with the matching serial,
 * pushes fan and LED commands to every device, and runs firmware updates on bootloader devices.
 * Each device is opened by index inside its own guard lock and disposed before the next one, so no
 * handle is kept between calls. RegisterGroups must be called before Accept for devices to receive
 * a groups service.
 */
using CyvaVan.Common;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Barbuda;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Module.HidDevices.Barbuda.Interface;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CyvaVan.Module.HidDevices.Barbuda.Core
{
    internal class BarbudaDeviceComponent : IHidDevicesFamily
    {
        private readonly IBarbudaDevicesEnumerator devicesEnumerator;
        /// <summary>
        /// Set only by RegisterGroups and null until then; it is passed to each device as is in
        /// Accept.
        /// </summary>
        private IGroupsService groupsService;

        public BarbudaDeviceComponent(IBarbudaDevicesEnumerator devicesEnumerator)
        {
            this.devicesEnumerator = devicesEnumerator;
        }

        public async Task Accept(ISensorVisitor visitor)
        {
            // Failures are collected so that one broken device does not stop the others from being
            // read.
            List<Exception> exceptions = new List<Exception>();

            // DevicesCount is read again on every pass, so the loop follows the enumerator's
            // current count.
            for (int i = 0; i < devicesEnumerator.DevicesCount; ++i)
            {
                using (var lockThread = new ElmetecThreadDevicesGuardLock())
                {
                    try
                    {
                        using (var device = devicesEnumerator.OpenBarbudaDevice(i))
                        {
                            // The temperature update and the visit run on the same open handle
                            // under the same lock.
                            device.UpdateExternalTemperature(groupsService);
                            await device.Accept(visitor, this.groupsService);
                        }
                    }
                    catch (Exception exception)
                    {
                        exceptions.Add(exception);
                    }
                }
            }

            for (int i = 0; i < devicesEnumerator.BootloaderDevicesCount; ++i)
            {
                using (var lockThread = new ElmetecThreadDevicesGuardLock())
                {
                    try
                    {
                        using (var device = devicesEnumerator.OpenBarbudaBootloaderDevice(i))
                        {
                            // A bootloader device reports only its bootloader version, under the
                            // FirmwareVersion token and the bootloader device type, keyed by its
                            // serial.
                            visitor.Visit(new[] { new DeviceCommunicationData(new DeviceInstance(BarbudaDeviceDefinition.BootloaderDistinguishInfo, device.Serial), BarbudaPathTokenParser.Instance.CreateToken(BarbudaSensorType.FirmwareVersion), ByteDataSerializer.ConvertToBytes(device.BootloaderVersion)) });
                        }
                    }
                    catch (Exception exception)
                    {
                        exceptions.Add(exception);
                    }
                }
            }

            // All collected failures are thrown together after both loops, so every device has
            // been attempted first.
            if (exceptions.Count > 0)
            {
                throw new AggregateException(exceptions);
            }
        }

        public void ProcessControlData(DeviceCommunicationData data)
        {
            // Control data for any other device type is ignored without error.
            if (data.DeviceInfo.DeviceTypeInfo.Equals(BarbudaDeviceDefinition.DistinguishInfo) || 
                data.DeviceInfo.DeviceTypeInfo.Equals(BarbudaDeviceDefinition.LedDistinguishInfo))
            {
                for (int deviceIndex = 0; deviceIndex < devicesEnumerator.DevicesCount; deviceIndex++)
                {
                    using (var lockThread = new ElmetecThreadDevicesGuardLock())
                    using (IBarbudaDevice device = devicesEnumerator.OpenBarbudaDevice(deviceIndex))
                    {
                        // Every device is opened and compared; the data goes to each one whose
                        // serial matches, and to none if no serial matches.
                        if (device.Serial == data.DeviceInfo.SerialNumber)
                        {
                            device.ProcessControlData(data);
                        }
                    }
                }
            }
        }

        public void SetAllFans100Percents()
        {
            for (int deviceIndex = 0; deviceIndex < devicesEnumerator.DevicesCount; deviceIndex++)
            {
                using (var lockThread = new ElmetecThreadDevicesGuardLock())
                using (IBarbudaDevice device = devicesEnumerator.OpenBarbudaDevice(deviceIndex))
                {
                    device.SetAllFans100Percents();
                }
            }
        }

        public void SetAllLeds(CyvaVan.Common.Shared.Settings.CachedSettings.IReadableSettings settings, RgbColor color)
        {
            for (int deviceIndex = 0; deviceIndex < devicesEnumerator.DevicesCount; deviceIndex++)
            {
                using (var lockThread = new ElmetecThreadDevicesGuardLock())
                using (IBarbudaDevice device = devicesEnumerator.OpenBarbudaDevice(deviceIndex))
                {
                    device.SetAllLeds(settings, color);
                }
            }
        }

        public void RegisterGroups(IGroupsService groups)
        {
            this.groupsService = groups;
        }

        public void UpdateFirmware(DeviceCommunicationData data, ISensorVisitor progressDataVisitor)
        {
            if (data.DeviceInfo.DeviceTypeInfo.Equals(BarbudaDeviceDefinition.BootloaderDistinguishInfo))
            {
                // Each bootloader device the enumerator lists is updated with the same file, one
                // after the other.
                for (int k = 0; k < devicesEnumerator.BootloaderDevicesCount; k++)
                {
                    using (var lockThread = new ElmetecThreadDevicesGuardLock())
                    using (IBarbudaBootloaderDevice bootloader = devicesEnumerator.OpenBarbudaBootloaderDevice(k))
                    {
                        HandleFirmwareUpdate(bootloader, data, progressDataVisitor);
                    }
                }
            }
        }

        private void HandleFirmwareUpdate(IBarbudaBootloaderDevice bootloader, DeviceCommunicationData data, ISensorVisitor visitor)
        {
            // The factory tags every progress and status message with this bootloader's serial and
            // device type.
            DeviceCommunicationDataFactory factory = new DeviceCommunicationDataFactory(new DeviceInstance(BarbudaDeviceDefinition.BootloaderDistinguishInfo, bootloader.Serial), BarbudaPathTokenParser.Instance);

            // The request payload carries the firmware file path as a serialized string.
            var filePath = ByteDataDeserializer.ConvertStringFromBytes(data.Data);

            // Progress percentages and status messages are each sent to the visitor as a
            // one-element batch when the bootloader reports them.
            bootloader.RunFirmwareUpdate(filePath, 
                progress => { visitor.Visit(new[] { factory.CreateData(progress, BarbudaAntiguaFirmwareUpdateProgressType.PercentsCompleted) }); },
                status => { visitor.Visit(new[] { factory.CreateData(status, BarbudaAntiguaFirmwareUpdateProgressType.StatusMessage) }); });
        }
    }
}
