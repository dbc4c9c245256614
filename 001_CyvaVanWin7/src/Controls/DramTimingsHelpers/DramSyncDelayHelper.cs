/*
 * Holds three settable static integers, 150, 450 and 900, for group delays.
 */
namespace CyvaVan.Win7.Controls.DramTimingsHelpers
{
    public static class DramSyncDelayHelper
    {
        public static int GroupDelayShort = 150;
        public static int GroupDelayMedium = 450;
        public static int GroupDelayLong = 900;
    }
}
