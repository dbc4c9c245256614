/*
 * Turns an LED effect's plateau and slope bytes into an integer timing, truncating the double
 * products.
 */
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Win7.Controls.DramTimingsHelpers
{
    public static class DramTimingsHelper
    {
        public static int GetSingleColorLedTiming(DramLedMode mode, byte plateau, byte slope)
        {
            // The mode is not used: slope 2 and plateau 3 give 819.2 + 258 + 83 = 1160.2, returned
            // as 1160.
            return (int)(slope * 409.6 + plateau * 86 + 83);
        }

        public static int GetRgbLedTiming(DramLedRgbMode mode, byte plateau, byte slope, int numberOfColors)
        {
            int timing = 0;

            switch (mode)
            {
                case DramLedRgbMode.Breathing:
                // Example: plateau 1, slope 2 and 3 colors give 3 × 133.376 × 3 = 1200.384, so
                // 1200.
                case DramLedRgbMode.Wave: timing = (int)((plateau + slope) * 133.376 * numberOfColors);
                    break;

                case DramLedRgbMode.Blink: timing = (int)((plateau + slope) * 400.128 * numberOfColors);
                    break;

                default: timing = (int)((plateau + slope) * 400.128);
                    break;
            }
            return timing;
        }
    }
}
