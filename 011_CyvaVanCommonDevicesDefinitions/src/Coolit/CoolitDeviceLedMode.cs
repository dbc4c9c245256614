using System;

namespace CyvaVan.Common.DevicesDefinitions.Coolit
{
    /// <summary>
    /// Describes led modes available with Coolit water coolers
    /// </summary>
    public enum CoolitDeviceLedMode : Byte
    {
        /// <summary>
        /// Static one color led mode
        /// </summary>
        Static = 0x00,

        /// <summary>
        /// Two colors led mode
        /// </summary>
        TwoColor = 0x4B,

        /// <summary>
        /// Four colors led mode
        /// </summary>
        FourColor = 0x8B,

        /// <summary>
        /// Operation mode for water cooler when led depend from device temperature. Actual to Elmetec Link.
        /// </summary>
        TemperatureBased = 0xC0,
    }
}
