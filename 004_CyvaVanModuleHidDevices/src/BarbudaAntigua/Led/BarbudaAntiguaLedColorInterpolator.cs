using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Module.HidDevices.BarbudaAntigua.Led
{
    public static class BarbudaAntiguaLedColorInterpolator
    {
        /// <summary>
        /// The colour of a temperature group at the given temperature, between its three colour
        /// stops.
        /// </summary>
        public static RgbColor Interpolate(LedStripGroup group, double temp)
        {
            return LedColorInterpolator.Interpolate(
                new[] { group.TempFirst, group.TempSecond, group.TempThird },
                new[] { group.ColorFirst, group.ColorSecond, group.ColorThird },
                temp);
        }
    }
}
