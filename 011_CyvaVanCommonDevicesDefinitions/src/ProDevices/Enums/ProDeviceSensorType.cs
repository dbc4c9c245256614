/*
 * Byte codes 0 to 10 naming the kinds of Pro device sensor; every member after FanCurrent is an
 * alias of one of them.
 */
using System;
namespace CyvaVan.Common.DevicesDefinitions.ProDevices.Enums
{
    /// <summary>
    /// Describes types of sensors for Pro devices
    /// </summary>
    public enum ProDeviceSensorType : Byte
    {
        FirmwareVersion = 0,
        BootloaderVersion = 1,
        Protocol = 2,
        LedStrip = 3,
        LedColor = 4,
        Temperature = 5,
        Voltage = 6,
        FanPower = 7,
        FanSpeed = 8,
        FansState = 9,
        FanCurrent = 10,
        /// <summary>
        /// BootLoaderVersion differs from BootloaderVersion only in letter case and has the same
        /// value, 1.
        /// </summary>
        BootLoaderVersion = BootloaderVersion,
        ConnectedDeviceProtocol = Protocol,
        Led = LedStrip,
        LEDSTRIP = LedStrip,
        AllLedsCustomSetting = LedColor,
        FanRPM = FanSpeed
    }
}
