/*
 * Holds two fixed blue colors; the device color is scaled by brightness to drive single-color case
 * LEDs.
 */
using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Module.QuareVia
{
    public static class QuareViaBlueColor
    {
        public static readonly RgbColor UI_COLOR = new RgbColor(34, 212, 238);
        public static readonly RgbColor DEVICE_COLOR = new RgbColor(0, 0, 255);
    }
}
