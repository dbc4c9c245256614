/*
 * Sets the left and top margins of sensor name labels by TileSize; right and bottom are always 0.
 */
using System.Windows;
using System.Windows.Controls;
using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Win7.ValueConverters.Sensors {
    public class SensorNameLabelsMarginsConverter : OneWayValueConverter {
        protected override object DoConvert(object value, object parameter) {
            // Any non-null parameter flips both signs. Small gives Thickness(-7, -6, 0, 0) without
            // a parameter and (7, 6, 0, 0) with one; ExtraSmall uses -6.5 on the left and larger
            // sizes use -7.5.
            var axisInvert = parameter != null;

            var size = (TileSize) value;
            switch (size) {
                case TileSize.ExtraSmall:
                    return new Thickness(DoInvert(-6.5, axisInvert), DoInvert(-6, axisInvert), 0, 0);
                case TileSize.Small:
                    return new Thickness(DoInvert(-7, axisInvert), DoInvert(-6, axisInvert), 0, 0);
                default:
                    return new Thickness(DoInvert(-7.5, axisInvert), DoInvert(-6, axisInvert), 0, 0);
            }
        }

        private static double DoInvert(double value, bool doInvert) {
            if (!doInvert) return value;

            return value*-1;
        }
    }
}
