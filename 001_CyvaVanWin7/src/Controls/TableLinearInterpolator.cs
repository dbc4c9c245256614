/*
 * Maps a value's fractional part through a piecewise-linear table of x and y points, x ascending.
 */
using System;

namespace CyvaVan.Win7.Controls {
    public static class TableLinearInterpolator {

        public static double Interpolate(double value, double[] x, double[] y) {
            double y_interpolated = 0;

            double x_normalized = Math.Abs(value % 1);

            // Positive whole numbers map to 1: with x {0, 0.5, 1} and y {0, 10, 20}, 3 gives 20
            // and 2.25 gives 5.
            if (x_normalized == 0 && value > 0 && value - (int)value == 0) {
                x_normalized = 1;
            }

            for (int i = 0; i < (x.Length - 1); i++) {
                if (x_normalized > x[i] && x_normalized <= x[i + 1]) {
                    y_interpolated = LinearInterpolation(x_normalized, x[i], x[i + 1], y[i], y[i + 1]);
                    break;
                }
            }
            // Stays 0 when no segment holds the position, e.g. for value 0.
            return y_interpolated;
        }

        private static double LinearInterpolation(double norma, double x_prev, double x_next, double y_prev, double y_next) {
            return (norma - x_prev) * (y_next - y_prev) / (x_next - x_prev) + y_prev;
        }
    }
}
