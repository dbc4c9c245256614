using System;

namespace CyvaVan.Core.Settings
{
    /// <summary>
    /// Whether the user asked not to be warned again about lighting devices that cannot work
    /// together.
    /// </summary>
    [Serializable]
    public class BarbudaAntiguaWarningSettings
    {
        public bool IgnoreWarning { get; set; }
    }
}
