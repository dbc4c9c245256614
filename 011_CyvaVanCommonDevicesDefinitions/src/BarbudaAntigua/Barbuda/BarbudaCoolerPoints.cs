/*
 * Value ranges and built-in fan curves for Barbuda cooling. Each curve pairs six temperatures with
 * six fan speeds, position by position, through CoolerFanProfile.SetPoints.
 */
using CyvaVan.Common.DevicesDefinitions.ValvoNia;

namespace CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda
{
    public static class BarbudaCoolerPoints
    {
        /// <summary>
        /// Speed and chart bounds share the 0 to 4000 span.
        /// </summary>
        public const int MinTemperatureValue = 20; public const int MaxTemperatureValue = 100;
        public const int MinRpmValue = 0; public const int MidRpmValue = 300; public const int MaxRpmValue = 4000;
        public const int MinPercentValue = 0; public const int MidPercentValue = 10; public const int MaxPercentValue = 100;
        public const int MinChartValue = 0; public const int MaxChartValue = 4000;

        /// <summary>
        /// Quiet, Balanced and Performance share the temperatures 20 to 40; at 40 their speeds
        /// reach 1500, 2000 and 2500.
        /// </summary>
        public static readonly CoolerFanProfile.SetPoints Quiet =
            new CoolerFanProfile.SetPoints(new byte[6] { 20, 25, 29, 33, 37, 40 }, new int[6] { 600, 600, 750, 1000, 1250, 1500 } );

        public static readonly CoolerFanProfile.SetPoints Balanced =
            new CoolerFanProfile.SetPoints(new byte[6] { 20, 25, 29, 33, 37, 40 }, new int[6] { 750, 1000, 1250, 1500, 1750, 2000 });

        public static readonly CoolerFanProfile.SetPoints Performance =
            new CoolerFanProfile.SetPoints(new byte[6] { 20, 25, 29, 33, 37, 40 }, new int[6] { 1000, 1250, 1500, 1750, 2000, 2500 });

        /// <summary>
        /// Custom keeps Quiet's speeds but spreads the temperatures from 20 to 70.
        /// </summary>
        public static readonly CoolerFanProfile.SetPoints Custom =
            new CoolerFanProfile.SetPoints(new byte[6] { 20, 30, 40, 50, 60, 70 }, new int[6] { 600, 600, 750, 1000, 1250, 1500 });

        /// <summary>
        /// Default is the same instance as Quiet, not a separate object.
        /// </summary>
        public static readonly CoolerFanProfile.SetPoints Default = Quiet;
    }
}
