namespace CyvaVan.Common.DevicesDefinitions.Zalvivo
{
    /// <summary>
    /// Zalvivo PSU available operation modes
    /// </summary>
    public enum ZalvivoFanModeType
    {
        /// <summary>
        /// Default mode, for example, fan spins if some power is going through psu
        /// so usually fan is stopped
        /// </summary>
        Default,

        /// <summary>
        /// Fixed fan speed in percents, from 40 to 100 percents
        /// </summary>
        Fixed,

        /// <summary>
        /// Custom fan speed characteristics, does have three points set: 40%, 60% and 90%
        /// </summary>
        Custom,

        /// <summary>
        /// Full fan speed, 100%
        /// </summary>
        Max,

        Manual = Fixed,

        FullSpeed = Max,
    }
}
