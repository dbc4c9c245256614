using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Common.LedEffects.ProDevices
{
    /// <summary>
    /// One frame of a lighting preview: the colour of each LED of the two channels.
    /// </summary>
    public class ProDeviceColorEffectFrame
    {
        public RgbColor[] FirstChannel { get; set; }

        public RgbColor[] SecondChannel { get; set; }
    }
}
