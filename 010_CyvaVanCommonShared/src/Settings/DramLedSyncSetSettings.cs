using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Common.Shared.Settings
{
    [System.Serializable]
    public class DramLedSyncSetSettings : DramBaseLedSyncSetSettings
    {
        public DramLedSyncSetSettings()
        {
            Mode = DramLedMode.Default;
            Brightness = 100;
        }

        public DramLedSyncSetSettings(SensorInstance sensor) : this()
        {
            Sensors.Add(sensor);
        }

        public DramLedMode Mode { get; set; }

        /// <summary>
        /// In percent, as the memory component takes it.
        /// </summary>
        public int Brightness { get; set; }

        public override byte[] ToBytes()
        {
            // Layout as the memory component reads it: mode, brightness, plateau and slope (both
            // the speed, as in DramLedRgbSyncSetSettings), delay, direction, sync, then one
            // zero-based module index per sensor, taken after '#' in OriginalName.
            var ret = new byte[7 + Sensors.Count];

            ret[0] = (byte)Mode;
            ret[1] = (byte)Brightness;
            ret[2] = (byte)Speed;
            ret[3] = (byte)Speed;
            ret[4] = (byte)LedSyncDelay;
            ret[5] = (byte)LedSpeedDirection;
            ret[6] = System.Convert.ToByte(IsSync);

            for (int i = 0; i < Sensors.Count; i++)
            {
                ret[7 + i] = (byte)(int.Parse(Sensors[i].OriginalName.Split('#')[1]) - 1);
            }

            return ret;
        }

        public override IEnumerable<DramBaseLedSyncSetSettings> Unsync()
        {
            foreach (var sensor in Sensors)
            {
                yield return new DramLedSyncSetSettings(sensor)
                {
                    IsSync = false,
                    LedSyncDelay = LedSyncDelay,
                    LedSpeedDirection = LedSpeedDirection,
                    Mode = Mode,
                    Brightness = Brightness,
                    Speed = Speed
                };
            }
        }
    }
}
