using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using System.Collections.Generic;

namespace CyvaVan.Common.Shared.Settings
{
    public interface IGroupsService
    {
        IReadableSettings Settings { get; }

        /// <summary>
        /// Group settings are looked up per sensor.
        /// </summary>
        GroupSetting GetGroupSetting(SensorInstance sensor);

        double GetGroupTemperature(SensorInstance tempSource);

        /// <summary>
        /// Adds the temperature for a source, or replaces an existing one.
        /// </summary>
        void SetOrUpdateGroupTemperature(SensorInstance tempSource, double tempValue);

        /// <summary>
        /// Returns temperature sensors that belong to the given device.
        /// </summary>
        IEnumerable<SensorInstance> GetTempSensorsForParent(DeviceInstance device);

        /// <summary>
        /// The latest CPU and GPU temperatures the groups hold, for fans that follow both.
        /// </summary>
        double GetCpuTemp();

        double GetGpuTemp();
    }
}
