/*
 * Color helpers for the LED views: the off gray in three forms, per-channel blending and
 * saturating addition, and filling Color arrays. Results come from Color.FromRgb, so their alpha
 * is always 255 and input alpha is ignored.
 */
using System.Windows.Media;
using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Win7.Controls {
    public static class LedExtensions {

        /// <summary>
        /// The brush and RgbColor below are built from this field; static initializers run in
        /// textual order, so moving them above it would read default(Color), all zeros.
        /// </summary>
        public static Color DEFAULT_OFF_COLOR = Colors.Gray;

        public static Brush DEFAULT_OFF_BRUSH = new SolidColorBrush(LedExtensions.DEFAULT_OFF_COLOR);

        public static RgbColor DEFAULT_OFF_RGB_COLOR = new(DEFAULT_OFF_COLOR.R, DEFAULT_OFF_COLOR.G, DEFAULT_OFF_COLOR.B);

        /// <summary>
        /// Each channel is color × amount + backColor × (1 − amount), truncated: R 200 over 100 at
        /// 0.25 gives 50 + 75 = 125; amount 1 yields color, 0 yields backColor.
        /// </summary>
        public static Color Blend(this Color color, Color backColor, double amount) {
            byte r = (byte)((color.R * amount) + backColor.R * (1 - amount));
            byte g = (byte)((color.G * amount) + backColor.G * (1 - amount));
            byte b = (byte)((color.B * amount) + backColor.B * (1 - amount));

            return Color.FromRgb(r, g, b);
        }

        public static Color Overlay(this Color color, Color anotherColor) {
            byte r = OverlayChannel(color.R, anotherColor.R);
            byte g = OverlayChannel(color.G, anotherColor.G);
            byte b = OverlayChannel(color.B, anotherColor.B);

            return Color.FromRgb(r, g, b);
        }

        private static byte OverlayChannel(byte a, byte b) {
            // Summed as int so it cannot wrap: 200 + 100 = 300 is capped at 255.
            int s = (int)a + b;
            return (byte)(s > 255 ? 255 : s);
        }

        public static void Colorize(this Color[] colors, Color color) {
            for (int i = 0; i < colors.Length; i++) {
                colors[i] = color;
            }
        }

        public static void Colorize(this Color[] colors, RgbColor rgbColor) {
            Colorize(colors, Color.FromRgb(rgbColor.Red, rgbColor.Green, rgbColor.Blue));
        }

        public static Color ToColor(RgbColor rgbColor) {
            return Color.FromRgb(rgbColor.Red, rgbColor.Green, rgbColor.Blue);
        }

        public static Color Add(Color color, Color anotherColor) {
            return color.Overlay(anotherColor);
        }

        public static void Overlay(this Color[] colors, Color color) {
            for (int i = 0; i < colors.Length; i++) {
                // Each entry is replaced by its saturating sum with color.
                colors[i] = colors[i].Overlay(color);
            }
        }

        public static void Colorize(this Color[] colors, RgbColor[] rgbColors) {
            // Stops at the shorter array; extra entries in colors keep their values.
            for (int i = 0; i < colors.Length && i < rgbColors.Length; i++) {
                colors[i] = ToColor(rgbColors[i]);
            }
        }
    }
}
