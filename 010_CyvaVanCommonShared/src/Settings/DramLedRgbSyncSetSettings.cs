/*
 * Adds an RGB mode and up to seven colors to the DRAM sync set, encodes the set into a fixed byte
 * layout, and splits a set into one unsynced set per sensor. The sensor constructor fills in a
 * seven-color rainbow, while the parameterless one sets only the mode.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Common.Shared.Settings
{
    [System.Serializable]
    public class DramLedRgbSyncSetSettings : DramBaseLedSyncSetSettings
    {
        public DramLedRgbSyncSetSettings()
        {
            Mode = DramLedRgbMode.Rainbow;
        }

        public DramLedRgbSyncSetSettings(SensorInstance sensor) : this()
        {
            Sensors.Add(sensor);
            NumberOfColors = 7;
            Colors = CreateRainbowColors();
        }

        public DramLedRgbMode Mode { get; set; }
        public int NumberOfColors { get; set; }
        public List<RgbColor> Colors { get; set; }

        /// <summary>
        /// Layout: Mode, Speed twice, delay, direction, IsSync as 0 or 1, NumberOfColors, then
        /// seven RGB triples in bytes 7 to 27, then one byte per sensor from byte 28 on. Two
        /// sensors give a 30-byte array.
        /// </summary>
        public override byte[] ToBytes()
        {
            var ret = new byte[28 + Sensors.Count];

            ret[0] = (byte)Mode;
            ret[1] = (byte)Speed;
            ret[2] = (byte)Speed;
            ret[3] = (byte)LedSyncDelay;
            ret[4] = (byte)LedSpeedDirection;
            ret[5] = System.Convert.ToByte(IsSync);
            ret[6] = (byte)NumberOfColors;

            // Colors must not be null here. Seven triples are always reserved: colors past the
            // seventh are dropped and missing ones stay zero, so a three-color list fills bytes 7
            // to 15 and leaves 16 to 27 at zero.
            for (int i = 0; i < 7; i++)
            {
                if (Colors.Count > i)
                {
                    ret[7 + (i * 3)] = Colors[i].Red;
                    ret[7 + (i * 3) + 1] = Colors[i].Green;
                    ret[7 + (i * 3) + 2] = Colors[i].Blue;
                }
            }

            for (int i = 0; i < Sensors.Count; i++)
            {
                // Takes the text after the first '#'. A name like "Slot#3" gives "3", which is
                // stored as 2, so the written index is zero-based. A name without '#' throws
                // IndexOutOfRangeException, and non-numeric text throws FormatException.
                var dramIndex = Sensors[i].OriginalName.Split('#')[1];

                ret[28 + i] = (byte)(int.Parse(dramIndex) - 1);
            }

            return ret;
        }

        /// <summary>
        /// Seven colors, matching the seven color slots in ToBytes.
        /// </summary>
        public static List<RgbColor> CreateRainbowColors()
        {
            return new List<RgbColor> {
                new RgbColor(Color.Red.ToArgb()),
                new RgbColor(Color.Orange.ToArgb()),
                new RgbColor(Color.Yellow.ToArgb()),
                new RgbColor(Color.Green.ToArgb()),
                new RgbColor(Color.SkyBlue.ToArgb()),
                new RgbColor(Color.Blue.ToArgb()),
                new RgbColor(Color.Violet.ToArgb())};
        }

        /// <summary>
        /// Lazily yields one unsynced settings object per sensor, copying mode, speed, delay,
        /// direction and colors. Colors.ToList gives each its own list, so later edits do not leak
        /// between them. As an iterator, it reads Sensors and these values when enumerated, not
        /// when called. The initializer overrides the rainbow defaults set by the sensor
        /// constructor.
        /// </summary>
        public override IEnumerable<DramBaseLedSyncSetSettings> Unsync()
        {
            foreach (var sensor in Sensors)
            {
                var newSettings = new DramLedRgbSyncSetSettings(sensor)
                {
                    Colors = Colors.ToList(),
                    IsSync = false,
                    LedSyncDelay = LedSyncDelay,
                    LedSpeedDirection = LedSpeedDirection,
                    Mode = Mode,
                    NumberOfColors = NumberOfColors,
                    Speed = Speed
                };

                yield return newSettings;
            }
        }
    }
}
