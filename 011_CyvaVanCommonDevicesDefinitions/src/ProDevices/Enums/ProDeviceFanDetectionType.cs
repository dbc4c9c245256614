using System;
namespace CyvaVan.Common.DevicesDefinitions.ProDevices.Enums
{
    /// <summary>
    /// Describes Pro devices fan types
    /// </summary>
    public enum ProDeviceFanDetectionType : Byte
    {
        /// <summary>
        /// This is backed by a byte. Auto is 0 and is the default.
        /// </summary>
        Auto = 0,
        Forced3Pin = 1,
        Forced4Pin = 2,
        Disconnected = 3,
    }
}
