namespace CyvaVan.Common.DevicesDefinitions.ValvoNia
{
    /// <summary>
    /// Describes the Aetek water coolers available controller types with names and value types
    /// </summary>
    public enum ValvoNiaControllerType
    {
        /// <summary>
        /// Initial settings controller (Type float)
        /// </summary>
        InitialSettings,

        /// <summary>
        /// Pump RPM (Type int)
        /// </summary>
        PumpRpm,

        /// <summary>
        /// Fan RPM (Type int)
        /// </summary>
        FanRpm,

        /// <summary>
        /// Pump operation mode (Type ValvoNiaFanMode)
        /// </summary>
        PumpMode,

        /// <summary>
        /// Fan speed control operation mode (Type ValvoNiaFanMode)
        /// </summary>
        FanMode,

        /// <summary>
        /// Led color (Type LedColors)
        /// </summary>
        Led,

        /// <summary>
        /// External temperature
        /// </summary>
        ExternalTemperature,

        /// <summary>
        /// Store swtiches controller
        /// </summary>
        StoreSettings,
    }
}
