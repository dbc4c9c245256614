using System;
namespace CyvaVan.Common.DevicesDefinitions.ProDevices.Enums
{
    /// <summary>
    /// Describes Pro devices fan indexes
    /// </summary>
    public enum ProDeviceFanIndexType : Byte
    {
        /// <summary>
        /// Index for fan zero in multi fan devices
        /// </summary>
        Index0 = 0x00,

        /// <summary>
        /// Index for fan one in multi fan devices
        /// </summary>
        Index1 = 0x01,

        /// <summary>
        /// Index for fan two in multi fan devices
        /// </summary>
        Index2 = 0x02,

        /// <summary>
        /// Index for fan three in multi fan devices
        /// </summary>
        Index3 = 0x03,

        /// <summary>
        /// Index for fan four in multi fan devices
        /// </summary>
        Index4 = 0x04,

        /// <summary>
        /// Index for fan five in multi fan devices
        /// </summary>
        Index5 = 0x05,

        All = 0xFE,

        FAN0 = Index0,
    }
}
