namespace CyvaVan.Common.Shared.Utils
{
    /// <summary>
    /// Type of fan or pump device
    /// </summary>
    public enum FanPumpType
    {
        /// <summary>
        /// Fan header on PSU
        /// </summary>
        PsuFan,

        /// <summary>
        /// Fan on Asetek devices
        /// </summary>
        AsetekFan,

        /// <summary>
        /// Pump on Asetek devices
        /// </summary>
        AsetekPump,

        /// <summary>
        /// Pump on Elmetec Hydro Series Z Pro AIO, Fan is AsetekFan because the hardware is the same.
        /// </summary>
        AsetekProPump,

        /// <summary>
        /// Fan on Elmetec Hydro Series Z Pro AIO, Fan is AsetekFan because the hardware is the same.
        /// </summary>
        CoolitFan,

        /// <summary>
        /// Pump on Elmetec Hydro Series Z Pro AIO, Pump is AsetekPump because the hardware is the same.
        /// </summary>
        CoolitPump,

        /// <summary>
        /// Single header for Whiptail Fan and Pump, same as AsetekFan
        /// </summary>
        WhiptailFanPump,

        /// <summary>
        /// Barbuda Fan, same
        /// </summary>
        BarbudaFan,

        /// <summary>
        /// Values are ordinal; append new types at the end.
        /// </summary>
        CoolingNodeFanPump,

        Kraken,

        Unset,

        Fan = AsetekFan,

        Pump = AsetekPump,

        FAN = AsetekFan,

        PUMP = AsetekPump,

        FanType = AsetekFan,

        PumpType = AsetekPump,
    }
}
