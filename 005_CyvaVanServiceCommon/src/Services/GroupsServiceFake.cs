using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using System.Collections.Generic;

namespace CyvaVan.Service.Common.Services
{
    public class GroupsServiceFake : IGroupsService
    {
        private readonly IReadableSettings settingsSource;

        public GroupsServiceFake(IReadableSettings settings)
        {
            settingsSource = settings;
        }

        public IReadableSettings Settings
        {
            get { return settingsSource; }
        }

        public GroupSetting GetGroupSetting(SensorInstance sensor)
        {
            return null;
        }

        /// <summary>
        /// Returns 0, not the -1 "unknown" value used by GroupsService, so callers will see a
        /// reading of zero.
        /// </summary>
        public double GetGroupTemperature(SensorInstance tempSource)
        {
            return 0;
        }

        /// <summary>
        /// An empty iterator, so callers can enumerate it without a null check.
        /// </summary>
        public IEnumerable<SensorInstance> GetTempSensorsForParent(DeviceInstance device) { yield break; }

        public void SetOrUpdateGroupTemperature(SensorInstance tempSource, double tempValue) { }

        public double GetCpuTemp()
        {
            return 0;
        }

        public double GetGpuTemp()
        {
            return 0;
        }
    }
}
