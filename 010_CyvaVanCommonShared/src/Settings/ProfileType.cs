namespace CyvaVan.Common.Shared.Settings
{
    /// <summary>
    /// Default, special and custom profiles share one enum; order defines the values.
    /// </summary>
    public enum ProfileType
    {
        // Default

        /// <summary>
        /// Already initialized profile that fans back to max speed
        /// </summary>
        Performance,

        /// <summary>
        /// Already initialized profile with quiet fan-curves
        /// </summary>
        Quiet,

        /// <summary>
        /// Already initialized profile with balanced fan-curves
        /// </summary>
        Balanced,

        // Special

        /// <summary>
        /// Root item for profiles menu-item
        /// </summary>
        RootMenuItem,

        /// <summary>
        /// Profile visibility-option menu-item
        /// </summary>
        ProfileManaging,

        // Custom User-defined

        /// <summary>
        /// Custom profile where users decide their fan-curves settings
        /// </summary>
        Custom,

        MyProfile = Custom
    }

}
