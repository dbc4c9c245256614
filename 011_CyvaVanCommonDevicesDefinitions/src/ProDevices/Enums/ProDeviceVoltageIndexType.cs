/*
 * Byte voltage rail indexes; Index2 aliases Voltage3V (2), and UNKNOWN is 0xFF.
 */
using System;
namespace CyvaVan.Common.DevicesDefinitions.ProDevices.Enums
{
    public enum ProDeviceVoltageIndexType : Byte
    {
        Voltage12V = 0x00,
        Voltage5V = 0x01,
        Voltage3V = 0x02,
        UNKNOWN = 0xFF,
        Index2 = Voltage3V,
    }
}
