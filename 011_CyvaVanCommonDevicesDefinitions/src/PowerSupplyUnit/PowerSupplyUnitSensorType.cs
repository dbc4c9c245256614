namespace CyvaVan.Common.DevicesDefinitions.PowerSupplyUnit
{
    /// <summary>
    /// Describes sensors and their value type.
    /// </summary>
    public enum PowerSupplyUnitSensorType
    {
        /// <summary>
        /// Over temperature fault limit for power supply
        /// </summary>
        OverTemperatureFaultLimit = 0,

        /// <summary>
        /// Power In from AC mains
        /// </summary>
        InputVoltage,

        /// <summary>
        /// Power out from PSU
        /// </summary>
        PowerOutTotal,

        /// <summary>
        /// Power Supply Temperature
        /// </summary>
        Temperature,

        /// <summary>
        /// Fan speed
        /// </summary>
        FanSpeed,

        /// <summary>
        /// Fan Power
        /// </summary>
        FanPower,

        /// <summary>
        /// Manufacturer's ID string
        /// </summary>
        ManufacturersID,

        /// <summary>
        /// Model string
        /// </summary>
        ManufacturersModel,

        /// <summary>
        /// ZalvivoOCPMode bool property
        /// </summary>
        OCPMode,

        /// <summary>
        /// Output voltage over voltage fault limit
        /// </summary>
        OutputVoltageOverVoltageFaultLimit,

        /// <summary>
        /// Output voltage under voltage fault limit
        /// </summary>
        OutputVoltageUnderVoltageFaultLimit,

        /// <summary>
        /// Output current over current fault limit
        /// </summary>
        OutputCurrentOverCurrentFaultLimit,

        /// <summary>
        /// Output voltage
        /// </summary>
        OutputVoltage,

        /// <summary>
        /// Output current
        /// </summary>
        OutputCurrent,

        /// <summary>
        /// Output power
        /// </summary>
        OutputPower,

        Temp2,

        CommandVoltage,

        Firmware,

        FirmwareDateCode,

        HotSpotTemperature,

        Ambient,

        FanMode,

        Temp1 = Temperature,

        Current = OutputCurrent,

        Voltage = OutputVoltage,

        Power = PowerOutTotal,

        Vendor = ManufacturersID
    }
}
