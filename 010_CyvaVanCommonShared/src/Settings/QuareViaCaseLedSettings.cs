/*
 * Holds serializable LED settings and packs them into six bytes, in the order mode, brightness,
 * interval, red, green, blue.
 */
#region

using System;
using CyvaVan.Common.Shared.Settings.Led;

#endregion

namespace CyvaVan.Common.Shared.Settings
{
    [Serializable]
    public class QuareViaCaseLedSettings
    {
		public QuareViaCaseLedSettings()
		{
            Mode = QuareViaCaseLedMode.Static;
		    Brightness = 100;
		    Interval = 50; 
            Color = new RgbColor(255, 0, 0);
		}

        public QuareViaCaseLedMode Mode { get; set; }
        public RgbColor Color { get; set; }
        public int Brightness { get; set; }
        public int Interval { get; set; }

        public byte[] ToBytes()
        {
            // Each int is cast down to one byte; with the constructor defaults this yields {0,
            // 100, 50, 255, 0, 0}.
            return new byte[]
            {
                (byte) Mode, (byte) Brightness, (byte) Interval, 
                Color.Red, Color.Green, Color.Blue
            };
        }
    }
}
