/*
 * Maps a temperature to an LED color by piecewise linear interpolation between three temperature
 * and color points.
 */
using System;

using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Common.Shared.Utils
{
    public static class LedColorInterpolator
    {
        /// <summary>
        /// Expects at least three ascending temperatures and three colors. Below the first point it
        /// returns the first color, and above the third it returns the third; between points it
        /// blends each channel linearly. Example: temperatures 20, 40, 60 and colors (0, 255, 0)
        /// and (255, 255, 0); at 30, m = 0.5 and red = 255 × 0.5 = 127.5, which rounds to 128. The
        /// earlier range checks keep both divisors above zero.
        /// </summary>
        public static RgbColor Interpolate(Double[] temperatures, RgbColor[] colors, Double temp)
        {
            Double prevTemp = temperatures[0];
            Double middleTemp = temperatures[1];
            Double nextTemp = temperatures[2];

            RgbColor prevColor = colors[0];
            RgbColor middleColor = colors[1];
            RgbColor nextColor = colors[2];

            Byte r;
            Byte g;
            Byte b;

            if (temp <= prevTemp)
            {
                r = prevColor.Red;
                g = prevColor.Green;
                b = prevColor.Blue;
            }
            else if (temp >= nextTemp)
            {
                r = nextColor.Red;
                g = nextColor.Green;
                b = nextColor.Blue;
            }
            else if (temp <= middleTemp)
            {
                Double m = (temp - prevTemp) / (middleTemp - prevTemp);

                r = LinearInterpolation(m, prevColor.Red, middleColor.Red);
                g = LinearInterpolation(m, prevColor.Green, middleColor.Green);
                b = LinearInterpolation(m, prevColor.Blue, middleColor.Blue);
            }
            else
            {
                Double m = (temp - middleTemp) / (nextTemp - middleTemp);

                r = LinearInterpolation(m, middleColor.Red, nextColor.Red);
                g = LinearInterpolation(m, middleColor.Green, nextColor.Green);
                b = LinearInterpolation(m, middleColor.Blue, nextColor.Blue);
            }

            return new RgbColor(r, g, b);
        }

        private static byte LinearInterpolation(double m, byte y_prev, byte y_next)
        {
            // Convert.ToByte rounds to the nearest value with ties going to even, so 127.5 becomes
            // 128.
            return Convert.ToByte((y_next - y_prev) * m + y_prev);
        }
    }
}
