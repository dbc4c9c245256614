using System;
using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Common.Shared.Settings
{
    /// <summary>
    /// Binds a fan or LED (Instance) to the temperature sensor or group it follows (Temp).
    /// </summary>
    [Serializable]
    public class GroupSetting
    {
        public SensorInstance Instance { get; set; }

        public SensorInstance Temp { get; set; }
    }
}
