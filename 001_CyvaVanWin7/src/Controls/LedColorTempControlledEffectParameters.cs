/*
 * Holds a frame index and a start and end RgbColor as plain settable properties.
 */
using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Win7.Controls
{
    public class LedColorTempControlledEffectParameters
    {
        public int StartFrameIndex { get; set; }
        public RgbColor StartColor { get; set; }
        public RgbColor EndColor { get; set; }
    }
}
