/*
 * Preset fan curves for the Pro protocol controllers, each six temperatures paired by position
 * with six rpm values and stored as CoolerFanProfile.SetPoints, which copies both arrays and
 * widens the byte temperatures to double.
 */
using CyvaVan.Common.DevicesDefinitions.ValvoNia;

namespace CyvaVan.Common.DevicesDefinitions.ProDevices
{
    /// <summary>
    /// The preset curves of the fans on Pro protocol controllers: temperature in °C against rpm.
    /// </summary>
    public static class ProFanDeviceCoolerPoints
    {
        public static readonly CoolerFanProfile.SetPoints Quiet =
            new CoolerFanProfile.SetPoints(new byte[6] { 20, 25, 29, 33, 37, 40 }, new int[6] { 600, 600, 750, 1000, 1250, 1500 });

        public static readonly CoolerFanProfile.SetPoints Balanced =
            new CoolerFanProfile.SetPoints(new byte[6] { 20, 25, 29, 33, 37, 40 }, new int[6] { 750, 1000, 1250, 1500, 1750, 2000 });

        /// <summary>
        /// Rises 250 rpm per point, then 500 rpm on the last, from 2000 to 2500.
        /// </summary>
        public static readonly CoolerFanProfile.SetPoints Performance =
            new CoolerFanProfile.SetPoints(new byte[6] { 20, 25, 29, 33, 37, 40 }, new int[6] { 1000, 1250, 1500, 1750, 2000, 2500 });

        /// <summary>
        /// Quiet's speeds over 20 to 70 °C, so 1500 rpm comes at 70 °C instead of 40 °C.
        /// </summary>
        public static readonly CoolerFanProfile.SetPoints Custom =
            new CoolerFanProfile.SetPoints(new byte[6] { 20, 30, 40, 50, 60, 70 }, new int[6] { 600, 600, 750, 1000, 1250, 1500 });

        /// <summary>
        /// The same object as Quiet, not a copy.
        /// </summary>
        public static readonly CoolerFanProfile.SetPoints Default = Quiet;
    }
}
