/*
 * Maps an HID device to a Barbuda or Antigua entity, normal or bootloader, by comparing its hex
 * product and vendor IDs with the four known definitions, and records its path and hardware ID.
 */
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Antigua;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Module.HidDevices.Models;

namespace CyvaVan.Module.HidDevices.Core
{
    public static class DeviceFactory
    {
        /// <summary>
        /// The entity of the controller family the device's vendor and product IDs name; null for
        /// any other device.
        /// </summary>
        public static BaseBarbudaAntiguaDeviceEntity DeviceEntityFromDevice(HidSharp.HidDevice device)
        {
            // IDs become four lowercase hex digits, product first; for example product 0x0C3B
            // gives "0c3b".
            var info = new DeviceDistinguishInfo(device.ProductID.ToString("x4"), device.VendorID.ToString("x4"));
            BaseBarbudaAntiguaDeviceEntity entity =
                info.Equals(BarbudaDeviceDefinition.DistinguishInfo) ? new BarbudaDeviceEntity() :
                info.Equals(BarbudaDeviceDefinition.BootloaderDistinguishInfo) ? new BarbudaBootloaderDeviceEntity() :
                info.Equals(AntiguaDeviceDefinition.DistinguishInfo) ? new AntiguaDeviceEntity() :
                info.Equals(AntiguaDeviceDefinition.BootloaderDistinguishInfo) ? (BaseBarbudaAntiguaDeviceEntity)new AntiguaBootloaderDeviceEntity() :
                null;
            // Only a recognised device gets its path and hardware ID filled; any other device
            // returns null.
            if (entity != null)
            {
                entity.DeviceID = device.DevicePath;
                // Uses uppercase hex with a single backslash; for example vendor 0x1B1C, product
                // 0x0C3B and release 0x0100 give "HID\VID_1B1C&PID_0C3B&REV_0100".
                entity.HardwareID = $"HID\\VID_{device.VendorID:X4}&PID_{device.ProductID:X4}&REV_{device.ReleaseNumberBcd:X4}";
            }

            return entity;
        }
    }
}
