namespace CyvaVan.Common.DevicesDefinitions.CpuId
{
    /// <summary>
    /// Describes CPU ID devices available sensor types
    /// </summary>
    public enum CpuIdDeviceSensorType
    {
        /// <summary>
        /// Device name, string
        /// </summary>
        DeviceName = 0,

        /// <summary>
        /// Temperature in centigrades, double
        /// </summary>
        Temperature,

        /// <summary>
        /// Fan speed in RPM, int
        /// </summary>
        Fan,

        /// <summary>
        /// Fan speed in percents relative to the maximum fan speed, CpuIdFanSpeed structure
        /// </summary>
        FanPwm,

        /// <summary>
        /// Supply voltage in Volts, double
        /// </summary>
        Voltage,

        /// <summary>
        /// Device load in percents, double
        /// </summary>
        Load,

        Power,

        Temp = Temperature,

        TemperatureC = Temperature,

        CpuLoad = Load,

        CpuName = DeviceName,
    }
}
