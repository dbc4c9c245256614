/*
 * Holds the latest temperature reported per sensor and answers temperature and group questions
 * from that table. Producers call SetOrUpdateGroupTemperature, and readers get single values,
 * per-device sensor lists, or CPU and GPU summaries. A missing value is reported as -1.
 * GetGroupSetting prefers the stored settings and otherwise builds a group around a CPU package
 * sensor found in the table.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Extensions;
using CyvaVan.Common.Shared.Logger;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace CyvaVan.Service.Common.Services
{
    public class GroupsService : IGroupsService
    {
        /// <summary>
        /// Written by producers and read by queries that may run on other threads. The concurrent
        /// dictionary lets those calls overlap without a lock.
        /// </summary>
        private readonly ConcurrentDictionary<SensorInstance, double> groupTemperatures = new ConcurrentDictionary<SensorInstance, double>();

        private readonly ILog logger;

        private readonly IReadableSettings settingsSource;

        public GroupsService(IReadableSettings settings)
        {
            settingsSource = settings;
            logger = this.CreateLogger();
        }

        public IReadableSettings Settings
        {
            get { return settingsSource; }
        }

        public void SetOrUpdateGroupTemperature(SensorInstance tempSource, double tempValue)
        {
            // Inserts or overwrites, so the last reported value for a sensor wins.
            groupTemperatures[tempSource] = tempValue;
        }

        /// <summary>
        /// If the name is exactly "Package" and no key matches, the lookup is retried as "Package
        /// #1". Any other miss returns -1.
        /// </summary>
        public double GetGroupTemperature(SensorInstance tempSource)
        {
            double tempValue = -1;
            if (!groupTemperatures.TryGetValue(tempSource, out tempValue))
            {
                // A failed TryGetValue leaves 0 in the out value, so -1 is put back to keep the
                // "unknown" marker.
                tempValue = -1;
                if (tempSource.OriginalName == "Package")
                {
                    tempSource.OriginalName += " #1";
                    if (!groupTemperatures.TryGetValue(tempSource, out tempValue))
                    {
                        tempValue = -1;
                    }
                }
            }

            return tempValue;
        }

        /// <summary>
        /// Without a stored setting, picks the cpuid sensor named like the lowest "Package" name,
        /// or else the first cpuid key enumerated. Example: keys Core #1, Package #1, Package #0
        /// give Core #1 first, then Package #0 once its name matches the minimum. If no cpuid keys
        /// exist, null is returned.
        /// </summary>
        public GroupSetting GetGroupSetting(SensorInstance sensor)
        {
            var groupSetting = settingsSource.GetGroupSetting(sensor);
            if (groupSetting != null)
            {
                return groupSetting;
            }

            SensorInstance tempSource = SensorInstance.Empty;
            var packages = groupTemperatures.Keys.Where(k => k.ParentDevice.DeviceTypeInfo.Pid == "cpuid");
            // Min over an empty string sequence yields null, so with no Package sensors the loop
            // keeps the first cpuid key.
            var packageMin = packages.Where(item => item.OriginalName.StartsWith("Package")).Min(item => item.OriginalName);
            foreach (var package in packages)
            {
                tempSource = (package.OriginalName == packageMin) ? package : tempSource;
                if (tempSource == SensorInstance.Empty)
                {
                    tempSource = package;
                }
            }

            if (tempSource != SensorInstance.Empty)
            {
                // This setting is built fresh on each call and is not written back to the
                // settings.
                groupSetting = new GroupSetting { Instance = sensor, Temp = tempSource };
            }

            return groupSetting;
        }

        public IEnumerable<SensorInstance> GetTempSensorsForParent(DeviceInstance device)
        {
            return groupTemperatures.Keys.Where(k => k.ParentDevice == device);
        }

        /// <summary>
        /// The lowest named CPU package's temperature, -1 while none is known.
        /// </summary>
        public double GetCpuTemp()
        {
            // Orders by name so that, for example, "Package #0" wins over "Package #1". ToList
            // takes a snapshot of the concurrent table.
            var package = groupTemperatures.Where(t => t.Key.ParentDevice.DeviceTypeInfo.Pid == "cpuid" && t.Key.OriginalName.StartsWith("Package")).OrderBy(t => t.Key.OriginalName).ToList();
            return package.Count > 0 ? package[0].Value : -1;
        }

        /// <summary>
        /// The hottest display adapter sensor's temperature, -1 while none is known.
        /// </summary>
        public double GetGpuTemp()
        {
            var adapters = groupTemperatures.Where(t => t.Key.ParentDevice.DeviceTypeInfo.Pid == "display").Select(t => t.Value).ToList();
            return adapters.Count > 0 ? adapters.Max() : -1;
        }
    }
}
