/*
 * Firmware update state as a byte; Progress and Message alias Percents (1) and Error (2).
 */
using System;
namespace CyvaVan.Common.DevicesDefinitions.ProDevices.Enums
{
    public enum ProDeviceFirmwareUpdateProgressType : Byte
    {
        Idle = 0,
        Percents = 1,
        Error = 2,
        Progress = Percents,
        Message = Error
    }
}
