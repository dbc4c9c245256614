/*
 * Represents an Antigua device that is running its bootloader. On construction it asks the device
 * over HID for its id and bootloader version, and it throws if the device does not answer or
 * refuses. The id, written as hex, becomes the serial and the DeviceInstance key. That key is used
 * both to report the version to visitors and to remove the entry from the provider's cache.
 * RunFirmwareUpdate hands the same HID connection to the firmware loader.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Antigua;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization.ProDevices;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Module.ProDevices.Common;
using FirmwareUpdateLib.Antigua;
using FirmwareUpdateLib.Barbuda;
using HidSharp;

namespace CyvaVan.Module.ProDevices.Antigua
{
    /// <summary>
    /// The device in bootloader mode. It keeps the device's id, so its serial matches the
    /// device's.
    /// </summary>
    internal class AntiguaBootloader : IAntiguaBootloader
    {
        private readonly IProDevicesProviderBase provider;
        private readonly ProDeviceHidCommunicationHandler hidCommunicationHandler;
        private readonly AntiguaDataProcessor dataProcessor;

        public AntiguaBootloader(HidDevice hidDevice, IProDevicesProviderBase provider)
        {
            this.provider = provider;
            // The handler must exist before the data processor, which sends every command through
            // it; the firmware update later reuses this handler, so one stream serves both.
            this.hidCommunicationHandler = new ProDeviceHidCommunicationHandler(hidDevice);
            this.dataProcessor = new AntiguaDataProcessor(this.hidCommunicationHandler);
            // Hex without padding: id 0x00A1B2 gives "A1B2". It must be set before InstanceKey,
            // which is built from it.
            this.Serial = this.dataProcessor.ReadDeviceId().ToString("X");
            this.BootloaderVersion = this.dataProcessor.ReadBootloaderVersion();
            this.InstanceKey = new DeviceInstance(AntiguaDeviceDefinition.BootloaderDistinguishInfo, this.Serial);
        }

        public string Serial { get; private set; }

        private string BootloaderVersion { get; set; }

        private DeviceInstance InstanceKey { get; set; }

        public void Accept(ISensorVisitor visitor)
        {
            var factory = new DeviceCommunicationDataFactory(this.InstanceKey, ProDevicePathTokenParser.Instance);
            visitor.Visit(new[] { factory.CreateData(this.BootloaderVersion, ProDeviceSensorType.BootloaderVersion) });
        }

        /// <summary>
        /// The firmware loader writes the image through this bootloader's connection. After a
        /// good update the device starts its new firmware, so the bootloader leaves the cache.
        /// </summary>
        public void RunFirmwareUpdate(string path, Action<int> progress, Action<string> message)
        {
            var process = new AntiguaFirmwareUpdateProcess(this.hidCommunicationHandler, path);
            process.ProgressChanged += (sender, e) => progress(e.Percents);
            try
            {
                process.UpdateFirmware();
            }
            catch (FirmwareUpdateException ex)
            {
                // A failed update is only reported through message, and the bootloader stays
                // cached; exceptions of other types are not caught here and reach the caller.
                message(ex.Error.ToString());
                return;
            }

            this.provider.RemoveFromCache(this.hidCommunicationHandler.HidDevice.DevicePath, this.InstanceKey);
        }

        public void Dispose()
        {
            // Disposing the processor disposes the handler, which closes the HID stream.
            this.dataProcessor.Dispose();
        }
    }
}
