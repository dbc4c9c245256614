namespace CyvaVan.Core.ViewModels.Sensors
{
    public enum ConfigurationTabSensorLocation
    {
        Tile,
        Case,
        Free,
        Hidden,
        Settings,
    }

    /// <summary>
    /// Where a sensor sits on the configure tab; on the case image the coordinates are fractions
    /// of the image's size.
    /// </summary>
    public class ConfigurationTabSensorPosition
    {
        public ConfigurationTabSensorLocation Location { get; set; }

        public double CoordX { get; set; }

        public double CoordY { get; set; }
    }
}
