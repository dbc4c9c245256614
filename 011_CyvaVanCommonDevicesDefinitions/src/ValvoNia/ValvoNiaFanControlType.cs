namespace CyvaVan.Common.DevicesDefinitions.ValvoNia
{
    /// <summary>
    /// Defines supported versions of pump and fans control mechanisms
    /// </summary>
    public enum ValvoNiaFanControlType
    {
        /// <summary>
        /// Voltage based control
        /// </summary>
        Voltage = 0,

        /// <summary>
        /// PWM based control
        /// </summary>
        PWM = 1
    }
}
