/*
 * Byte temperature sensor indexes 0 to 3, plus All (0xFE) and External (0xFF).
 */
using System;
namespace CyvaVan.Common.DevicesDefinitions.ProDevices.Enums
{
    public enum ProDeviceTempIndexType : Byte
    {
        Index0 = 0x00,
        Index1 = 0x01,
        Index2 = 0x02,
        Index3 = 0x03,
        External = 0xFF,
        All = 0xFE,
        TEMP0 = Index0,
    }
}
