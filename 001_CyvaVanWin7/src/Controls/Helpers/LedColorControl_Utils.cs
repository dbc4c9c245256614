/*
 * Holds shared DRAM LED timing values: three adjustable group delays, and formulas that turn
 * plateau and slope bytes into a timing number.
 */
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Win7.Controls.Helpers
{
    public static class DramSyncDelayHelper
    {
        /// <summary>
        /// These are public mutable statics, so any code can change the shared values at runtime.
        /// </summary>
        public static int GroupDelayShort = 150;
        public static int GroupDelayMedium = 450;
        public static int GroupDelayLong = 900;
    }

    public static class DramTimingsHelper
    {
        /// <summary>
        /// The mode parameter is not used. Example: slope 2 and plateau 3 give 819.2 + 258 + 83 =
        /// 1160.2, truncated to 1160.
        /// </summary>
        public static int GetSingleColorLedTiming(DramLedMode mode, byte plateau, byte slope)
        {
            return (int)((slope) * 409.6 + (plateau) * 86 + 83);
        }

        public static int GetRgbLedTiming(DramLedRgbMode mode, byte plateau, byte slope, int numberOfColors)
        {
            int result = 0;
            switch (mode)
            {
                case DramLedRgbMode.ColorShift:
                case DramLedRgbMode.Rainbow:
                    // Example: plateau 1, slope 2 and 4 colors give 3 * 133.376 * 4 = 1600.512,
                    // truncated to 1600. The byte sum is at most 510 and is computed as an int.
                    result = (int)((plateau + slope) * 133.376 * numberOfColors);
                    break;
                case DramLedRgbMode.ColorPulse:
                    result = (int)((plateau + slope) * 400.128 * numberOfColors);
                    break;
                default:
                    // Modes not listed use the pulse factor without multiplying by numberOfColors.
                    result = (int)((plateau + slope) * 400.128);
                    break;
            }

            return result;
        }
    }
}
