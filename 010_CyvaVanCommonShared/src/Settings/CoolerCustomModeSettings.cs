/*
 * Converts between the stored custom curve and the cooler profile's SetPoints, which keep the same
 * arrays under Temp and Fan.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;

namespace CyvaVan.Common.Shared.Settings
{
    /// <summary>
    /// The user's own fan curve: temperatures paired by position with fan speeds.
    /// </summary>
    [Serializable]
    public class CoolerCustomModeSettings
    {
        public double[] Temperatures { get; set; }

        public int[] Speeds { get; set; }

        public CoolerFanProfile.SetPoints ToSetPoints()
        {
            // The arrays are passed on as they are, so positions must line up: Temperatures[i]
            // goes with Speeds[i].
            return new CoolerFanProfile.SetPoints(this.Temperatures, this.Speeds);
        }

        public static CoolerCustomModeSettings CreateFromSetPoints(CoolerFanProfile.SetPoints points)
        {
            return new CoolerCustomModeSettings { Temperatures = points.Temp, Speeds = points.Fan };
        }
    }
}
