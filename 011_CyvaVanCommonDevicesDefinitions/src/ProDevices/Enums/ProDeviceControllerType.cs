/*
 * Byte codes 0x00 to 0x07 for Pro device controllers, each set explicitly; ControllerProtocolRGB
 * is another name for Led (0x01).
 */
using System;
namespace CyvaVan.Common.DevicesDefinitions.ProDevices.Enums
{
    /// <summary>
    /// Describes the Pro devices controller types
    /// </summary>
    public enum ProDeviceControllerType : Byte
    {
        StartFirmwareUpdate = 0x00,
        Led = 0x01,
        DirectLight = 0x02,
        FanPower = 0x03,
        FanSpeed = 0x04,
        PresetFanSpeedTemp = 0x05,
        HardwareMode = 0x06,
        FanDetectionType = 0x07,
        ControllerProtocolRGB = Led
    }
}
