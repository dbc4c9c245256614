/*
 * Counts Left and Right as horizontal directions and any other LedStripGroupDirection value as not
 * horizontal.
 */
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Common.Shared.Extensions
{
    public static class LedExt
    {
        public static bool IsHorizontal(this LedStripGroupDirection direction)
        {
            return direction == LedStripGroupDirection.Left || direction == LedStripGroupDirection.Right;
        }
    }
}
