/*
 * Byte status flags: Busy and LastOperationFailed can be set together, and OK is zero.
 */
using System;

namespace CyvaVan.Module.Dram
{
    [Flags]
    public enum DramRgbProStatus : byte
    {
        OK = 0,
        Busy = 1,
        LastOperationFailed = 2
    }
}
