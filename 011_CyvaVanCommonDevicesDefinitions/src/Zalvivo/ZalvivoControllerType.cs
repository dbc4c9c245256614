namespace CyvaVan.Common.DevicesDefinitions.Zalvivo
{
    /// <summary>
    /// Describes Zalvivo PSU device available sensor types.
    /// </summary>
    public enum ZalvivoControllerType
    {
        /// <summary>
        /// Fan operation mode, Controller returns and sets class derived from ZalvivoFanMode class
        /// </summary>
        FanMode = 0,

        /// <summary>
        /// Fan power, in percents from maximum available, Controller returns and sets double Value
        /// </summary>
        FanPower = 1,

        /// <summary>
        /// Over current protection state for 12V rail, Controller returns and sets Boolean Value
        /// </summary>
        Output12VOverCurrentPotectionEnabled = 2,

        /// <summary>
        /// Over current limit for 12V rail, Controller returns and sets int Value
        /// </summary>
        Output12VOverCurrentLimit = 3,

        /// <summary>
        /// OCP Mode, Controller returns and sets ZalvivoOCPMode Value
        /// </summary>
        OCPMode = 4,

        A = FanMode,

        B = FanPower,

        Output12VOne = Output12VOverCurrentPotectionEnabled,

        OCPEnabledBit = Output12VOverCurrentPotectionEnabled,

        Output12VTwo = Output12VOverCurrentLimit,

        OCPValueBits = Output12VOverCurrentLimit
    }
}
