using System;

namespace CyvaVan.Common.Shared.DevicesData
{
    /// <summary>
    /// Serializable so change events can cross serialization boundaries; reordering members changes
    /// stored integer values.
    /// </summary>
    [Serializable]
    public enum DeviceChangeType
    {
        /// <summary>
        /// Device has been connected
        /// </summary>
        Arrived,

        /// <summary>
        /// Device has been removed
        /// </summary>
        Removed,

        /// <summary>
        /// Device properties have been updated
        /// </summary>
        UpdatedProperties,

        /// <summary>
        /// Device information or configuration have been updated
        /// </summary>
        UpdatedInfo,
    }
}
