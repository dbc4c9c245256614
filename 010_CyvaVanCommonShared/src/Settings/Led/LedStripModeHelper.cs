namespace CyvaVan.Common.Shared.Settings.Led
{
    public static class LedStripModeHelper
    {
        /// <summary>
        /// The number of LEDs one unit (strip or fan) of the given kind carries; 0 when nothing is
        /// attached.
        /// </summary>
        public static byte GetLedCount(this LedStripMode mode)
        {
            switch (mode)
            {
                case LedStripMode.RGBLedStrip:
                case LedStripMode.RGW:
                    return 10;
                case LedStripMode.RGBLedFan:
                case LedStripMode.HDFan:
                case LedStripMode.RGBAirflow:
                    return 12;
                case LedStripMode.RGBLedSpFan:
                    return 1;
                case LedStripMode.RGBLedLlFan:
                case LedStripMode.Pump:
                    return 16;
                case LedStripMode.RGBLedMlFan:
                    return 4;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// The number of separately lit parts of one unit: an LL fan has an outer and an inner
        /// ring, any other attached unit one part; 0 when nothing is attached.
        /// </summary>
        public static int GetLedPartCount(LedStripMode mode)
        {
            switch (mode)
            {
                case LedStripMode.Disconnected:
                    return 0;
                case LedStripMode.RGBLedLlFan:
                    return 2;
                default:
                    return 1;
            }
        }
    }
}
