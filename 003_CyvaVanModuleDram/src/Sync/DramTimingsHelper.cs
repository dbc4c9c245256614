/*
 * Turns effect settings into integer timing values; fractional results are truncated by the int
 * cast.
 */
namespace CyvaVan.Module.Dram.Sync
{
    using CyvaVan.Common.Shared.Settings.Led;

    public static class DramTimingsHelper
    {
        /// <summary>
        /// The mode is ignored. For example, slope 10 and plateau 5 give 4096 + 430 + 83 = 4609.
        /// </summary>
        public static int GetSingleColorLedTiming(DramLedMode mode, byte plateau, byte slope)
        {
            return (int)((slope * 409.6) + (plateau * 86) + 83);
        }

        public static int GetRgbLedTiming(DramLedRgbMode mode, byte plateau, byte slope, int numberOfColors)
        {
            int timing = 0;
            switch (mode)
            {
                case DramLedRgbMode.ColorShift:
                case DramLedRgbMode.ColorPulse:
                    // For example, plateau 2, slope 3 and 2 colors give 5 × 133.376 × 2 = 1333.76,
                    // which truncates to 1333.
                    timing = (int)((plateau + slope) * 133.376 * numberOfColors);
                    break;
                case DramLedRgbMode.ColorCycle:
                    timing = (int)((plateau + slope) * 400.128 * numberOfColors);
                    break;
                default:
                    // Other modes ignore numberOfColors.
                    timing = (int)((plateau + slope) * 400.128);
                    break;
            }

            return timing;
        }
    }
}
