namespace CyvaVan.Common.DevicesDefinitions.Zalvivo
{
    /// <summary>
    /// Describes available temperature types available from Zalvivo PSU device
    /// </summary>
    public enum ZalvivoTemperatureType
    {
        /// <summary>
        /// Secondary side temperature, can be obtained with true or false derived from sensor for average or maximum value
        /// </summary>
        SecondaySideThermal = 0,

        /// <summary>
        /// Ambinet temperature inside the case on the pcb with secondary side, can be obtained with true or false derived from sensor for average or maximum value
        /// </summary>
        SecondarySideAmbient,

        /// <summary>
        /// Primary side temperature, can be obtained with true or false derived from sensor for average or maximum value
        /// </summary>
        PrimarySideThermal,
    }
}
