namespace CyvaVan.Common.DevicesDefinitions.Robbins
{
    /// <summary>
    /// Describes sensors and their value type.
    /// </summary>
    public enum RobbinsPsuSensorType
    {
        /// <summary>
        /// FanRpm is 0, and the other members follow in order.
        /// </summary>
        FanRpm = 0,
        Current,
        DeviceName,
        Brightness,
        Color,
        ColorToSet,
        Fan = FanRpm,
    }
}
