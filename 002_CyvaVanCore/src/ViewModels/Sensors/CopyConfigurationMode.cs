namespace CyvaVan.Core.ViewModels.Sensors
{
    /// <summary>
    /// Whether a sensor offers to copy its configuration to other sensors, and to which profiles.
    /// </summary>
    public enum CopyConfigurationMode
    {
        Hidden,
        CurrentProfile,
        CustomProfiles,
    }
}
