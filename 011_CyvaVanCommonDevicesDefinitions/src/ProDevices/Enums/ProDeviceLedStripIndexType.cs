/*
 * Byte LED strip indexes 0 and 1; LEDSTRIP0 aliases Index0.
 */
using System;
namespace CyvaVan.Common.DevicesDefinitions.ProDevices.Enums
{
    public enum ProDeviceLedStripIndexType : Byte
    {
        Index0 = 0x00,
        Index1 = 0x01,
        LEDSTRIP0 = Index0
    }
}
