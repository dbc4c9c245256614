/*
 * Turns a temperature into an LED colour by blending three colours set at three temperature
 * points, holding the end colours outside that range and blending linearly between neighbouring
 * points.
 */
namespace CyvaVan.Module.HidDevices.Coolit
{
    using CyvaVan.Common.Shared.Settings;
    using System;

    public static class CoolitLedColorInterpolator
    {
        /// <summary>
        /// Reads only the first three temperatures and colours.
        /// </summary>
        public static RgbColor Interpolate(CoolitLedSettings settings, double temp)
        {
            byte red;
            byte green;
            byte blue;
            double temp1 = settings.Temperatures[0];
            double temp2 = settings.Temperatures[1];
            double temp3 = settings.Temperatures[2];
            RgbColor color1 = settings.Colors[0];
            RgbColor color2 = settings.Colors[1];
            RgbColor color3 = settings.Colors[2];
            // Below the first point or above the third, the end colour is used unchanged.
            if (temp <= temp1)
            {
                red = color1.Red;
                green = color1.Green;
                blue = color1.Blue;
            }
            else if (temp >= temp3)
            {
                red = color3.Red;
                green = color3.Green;
                blue = color3.Blue;
            }
            else if (temp <= temp2)
            {
                // Here temp lies above temp1 and at most temp2, so the divisor is never zero.
                // Example: points 30 and 50 with temp 40 give m = 0.5.
                double m = (temp - temp1) / (temp2 - temp1);
                red = CoolitLedColorInterpolator.LinearInterpolation(m, color1.Red, color2.Red);
                green = CoolitLedColorInterpolator.LinearInterpolation(m, color1.Green, color2.Green);
                blue = CoolitLedColorInterpolator.LinearInterpolation(m, color1.Blue, color2.Blue);
            }
            else
            {
                // Here temp lies above temp2 and below temp3, so temp3 minus temp2 is positive.
                double m = (temp - temp2) / (temp3 - temp2);
                red = CoolitLedColorInterpolator.LinearInterpolation(m, color2.Red, color3.Red);
                green = CoolitLedColorInterpolator.LinearInterpolation(m, color2.Green, color3.Green);
                blue = CoolitLedColorInterpolator.LinearInterpolation(m, color2.Blue, color3.Blue);
            }
            return new RgbColor(red, green, blue);
        }

        private static byte LinearInterpolation(double m, byte y_prev, byte y_next)
        {
            // Convert.ToByte rounds half to even, so 0 to 255 at m = 0.5 gives 127.5, which
            // becomes 128.
            return Convert.ToByte((y_next - y_prev) * m + y_prev);
        }
    }
}
