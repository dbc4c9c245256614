/*
 * Builds Antigua devices and bootloaders for HID devices that a provider has found. Both
 * constructors talk to the device at once, so any exception they throw is logged with the device
 * path and turned into a null result, as IProDeviceFactory allows.
 */
using System;
using CyvaVan.Common.Shared.Extensions;
using CyvaVan.Common.Shared.Logger;
using CyvaVan.Module.ProDevices.Common;
using HidSharp;

namespace CyvaVan.Module.ProDevices.Antigua
{
    /// <summary>
    /// A device that does not answer its first requests is logged and left for the next
    /// enumeration.
    /// </summary>
    internal class AntiguaDeviceFactory : IProDeviceFactory<IAntiguaDevice, IAntiguaBootloader>
    {
        private readonly IProDeviceCommunicationProvider communicator;
        private readonly ILog logger;

        public AntiguaDeviceFactory(IProDeviceCommunicationProvider communicator)
        {
            this.communicator = communicator;
            this.logger = this.CreateLogger();
        }

        public IAntiguaDevice CreateDevice(IProDevicesProviderBase provider, HidDevice device)
        {
            try
            {
                return new AntiguaDevice(device, provider, this.communicator);
            }
            catch (Exception ex)
            {
                // Every exception type is caught here, including the IOException thrown when the
                // device replies with a non-zero status.
                this.logger.Error(ex, $"Device {device.DevicePath} did not answer.");
                return null;
            }
        }

        public IAntiguaBootloader CreateBootloader(IProDevicesProviderBase provider, HidDevice device)
        {
            try
            {
                return new AntiguaBootloader(device, provider);
            }
            catch (Exception ex)
            {
                // The bootloader's reads of its id and version fail the same way.
                this.logger.Error(ex, $"Bootloader {device.DevicePath} did not answer.");
                return null;
            }
        }
    }
}
