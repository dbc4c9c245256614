/*
 * Serializable record of a set of profiles and sensors, together with an owner sensor, the profile
 * it started from and a time stamp. The copy constructor copies only the two lists, and the Has
 * methods test membership by profile id and by sensor.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using System.Collections.Generic;
using System.Linq;

namespace CyvaVan.Common.Shared.Settings
{
    [System.Serializable]
    public class ConfigurationSetSettings
    {
        public ConfigurationSetSettings()
        {
            Profiles = new List<ProfileSettings>();
            Sensors = new List<SensorInstance>();
        }

        /// <summary>
        /// Shallow copy: new lists, but the element objects are shared with source. OwnerSensor,
        /// OriginalProfile and TimeStamp keep their defaults, and a null source gives empty lists.
        /// </summary>
        public ConfigurationSetSettings(ConfigurationSetSettings source) : this()
        {
            if (source != null)
            {
                Profiles.AddRange(source.Profiles);
                Sensors.AddRange(source.Sensors);
            }
        }

        public SensorInstance OwnerSensor { get; set; }
        public string OriginalProfile { get; set; }
        public List<ProfileSettings> Profiles { get; set; }
        public List<SensorInstance> Sensors { get; set; }
        public long TimeStamp { get; set; }

        public bool HasProfile(string profile)
        {
            return Profiles.Any(p => p.Id == profile);
        }

        public bool HasSensor(SensorInstance sensor)
        {
            // Uses the == operator of SensorInstance.
            return Sensors.Any(s => s == sensor);
        }
    }
}
