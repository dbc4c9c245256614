using System;

namespace CyvaVan.Common.DevicesDefinitions.Zalvivo
{
    /// <summary>
    /// Describes current protection operation modes avalable for Zalvivo PSU devices
    /// </summary>
    [Serializable]
    public enum ZalvivoOCPMode
    {
        /// <summary>
        /// SingleRail amount of power is calculated as common from devices connected to the all 12V rails
        /// </summary>
        SingleRail = 1,

        /// <summary>
        /// MultiRail: amount of power is calculated individually for each 12V rail
        /// </summary>
        MultiRail = 2
    }
}
