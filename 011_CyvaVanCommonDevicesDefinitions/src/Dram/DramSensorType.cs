namespace CyvaVan.Common.DevicesDefinitions.Dram
{
    /// <summary>
    /// Describes sesor types available for Dram devices
    /// </summary>
    public enum DramSensorType
    {
        /// <summary>
        /// The values after DeviceName are implicit, so their order decides the numbers.
        /// Temperature is 1 and FirmwareError is 11.
        /// </summary>
        DeviceName = 0,
        Temperature,
        Fan,
        FanPwm,
        Voltage,
        Load,
        FirmwareVersion,
        BootloaderVersion,
        UISyncStrobe,
        Led,
        FirmwareProgress,
        FirmwareError
    }
}
