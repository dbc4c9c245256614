using System;

namespace CyvaVan.Core.Data
{
    /// <summary>
    /// A sensor the graphs and the log file show.
    /// </summary>
    [Serializable]
    public class SensorSettingsForLogging
    {
        public UniqueIdentifier UniqueId { get; set; }
    }
}
