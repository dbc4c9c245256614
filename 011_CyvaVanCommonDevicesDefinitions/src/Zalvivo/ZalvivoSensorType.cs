namespace CyvaVan.Common.DevicesDefinitions.Zalvivo
{
    /// <summary>
    /// Describes Zalvivo PSU device available sensor types.
    /// </summary>
    public enum ZalvivoSensorType
    {
        /// <summary>
        /// Device model, "Zalvivo PSU", Controllers method returns String, actual value
        /// </summary>
        DeviceModel = 0,

        /// <summary>
        /// Firmware version, Controllers method returns Version instance, actual value
        /// </summary>
        FirmwareVersion,

        /// <summary>
        /// Device temperature, Controllers method returns double, actual value
        /// </summary>
        Temperature,

        /// <summary>
        /// Current consumption in Amperes from AC mains, Controllers method returns double, actual value
        /// </summary>
        CurrentIn,

        /// <summary>
        /// Voltage supplied from AC mains, Controllers method returns double, actual value
        /// </summary>
        VoltageIn,

        /// <summary>
        /// Power consumption from AC mains, Controllers method returns int, actual value
        /// </summary>
        PowerIn,

        /// <summary>
        /// Total power consumption from 12V rail, Controllers method returns int, actual value
        /// </summary>
        PowerOutTotal,

        /// <summary>
        /// Current available at 12V rail, Controllers method returns double, actual value
        /// </summary>
        CurrentOut,

        /// <summary>
        /// Voltage at 12V rail, Controllers method returns double, actual value
        /// </summary>
        VoltageOut,

        /// <summary>
        /// Voltage level for under voltage fault detection, 12V rail, Controllers method returns double, actual value
        /// </summary>
        UnderVoltageFaultLimitOut,

        /// <summary>
        /// Voltage level for over voltage fault detection, 12V rail, Controllers method returns double, actual value
        /// </summary>
        OverVoltageFaultLimitOut,

        /// <summary>
        /// Power consumption from 12V rail, Controllers method returns int, actual value
        /// </summary>
        PowerOut,

        /// <summary>
        /// Fan operation mode, Controllers method returns derived from ZalvivoFanMode type, actual value
        /// </summary>
        FanMode,

        /// <summary>
        /// Fan power in percents, Controllers method returns double, actual value
        /// </summary>
        FanPower,

        /// <summary>
        /// Fan speed in RPM, Controllers method returns int, actual value
        /// </summary>
        FanSpeed,

        /// <summary>
        /// Current available at 12V rail, Controllers method returns double, actual value
        /// </summary>
        Current12V,

        /// <summary>
        /// Voltage at 12V rail, Controllers method returns double, actual value
        /// </summary>
        Power12V,

        /// <summary>
        /// Over current proteciton state for 12V rail chosen for reading, Controllers method returns bool, actual value
        /// </summary>
        Output12VOverCurrentPotectionEnabled,

        /// <summary>
        /// Over current proteciton level for 12V rail chosen for reading, Controllers method returns int, actual value
        /// </summary>
        Output12VOverCurrentLimit,

        /// <summary>
        /// Flag for singlerail support, Controllers method returns bool, actual value
        /// </summary>
        SingleRailCompatible,

        TemperatureA,

        TemperatureAmbient,

        TemperatureExternal1,

        TemperatureExternal2,

        TemperatureExternal3,

        Fan1SpeedTarget,

        Fan2SpeedTarget,

        Fan2Speed,

        AmbientLightSensor,

        Temp1Channel,

        PSU = DeviceModel,

        Unknown = DeviceModel,

        Name = DeviceModel,

        TemperatureT = Temperature,

        Fan1Speed = FanSpeed,

        InputVoltage = VoltageIn,

        OutputVoltage = VoltageOut,

        OutputCurrent = CurrentOut
    }
}
