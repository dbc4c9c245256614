/*
 * Preset duty curves for the liquid coolers, six points each, built as CoolerFanProfile.SetPoints;
 * the first three share breakpoints from 20 to 50 °C.
 */
namespace CyvaVan.Common.DevicesDefinitions.ValvoNia
{
    /// <summary>
    /// The preset curves of the liquid coolers: coolant temperature in °C against duty in percent.
    /// </summary>
    public static class ValvoNiaPoints
    {
        public static readonly CoolerFanProfile.SetPoints Quiet =
            new CoolerFanProfile.SetPoints(new byte[6] { 20, 30, 35, 40, 45, 50 }, new int[6] { 25, 30, 40, 55, 75, 100 });

        public static readonly CoolerFanProfile.SetPoints Balanced =
            new CoolerFanProfile.SetPoints(new byte[6] { 20, 30, 35, 40, 45, 50 }, new int[6] { 30, 40, 50, 65, 85, 100 });

        /// <summary>
        /// Reaches 100 percent at 45 °C and holds it at 50 °C.
        /// </summary>
        public static readonly CoolerFanProfile.SetPoints Performance =
            new CoolerFanProfile.SetPoints(new byte[6] { 20, 30, 35, 40, 45, 50 }, new int[6] { 45, 55, 65, 80, 100, 100 });

        /// <summary>
        /// Spreads its breakpoints to 70 °C, so full duty comes 20 °C later than in the other
        /// presets.
        /// </summary>
        public static readonly CoolerFanProfile.SetPoints Custom =
            new CoolerFanProfile.SetPoints(new byte[6] { 20, 30, 40, 50, 60, 70 }, new int[6] { 25, 40, 55, 70, 85, 100 });

        /// <summary>
        /// The same object as Balanced, not a copy.
        /// </summary>
        public static readonly CoolerFanProfile.SetPoints Default = Balanced;
    }
}
