namespace CyvaVan.Common.DevicesDefinitions.Coolit
{
    /// <summary>
    /// Describes Coolit external temperature sensor type
    /// </summary>
    public enum TemperatureSensorType
    {
        /// <summary>
        /// Sensor as thermocouple, for example, water temperature probe can be connected to the device
        /// </summary>
        Temperature = 0x00,

        /// <summary>
        /// Sensor as Pt1100, for example, DIMM temperature probe can be connected to the device
        /// </summary>
        Current = 0x01
    }
}
