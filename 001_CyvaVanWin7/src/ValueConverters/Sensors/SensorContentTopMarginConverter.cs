/*
 * Gives a tile's sensor content a top offset by TileSize. Only whether a parameter is present
 * matters, not its value.
 */
using System.Windows;
using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Win7.ValueConverters.Sensors {
    public class SensorContentTopMarginConverter : OneWayValueConverter {
        protected override object DoConvert(object value, object parameter) {
            var size = (TileSize)value;
            // Without a parameter, ExtraSmall and Small pull content up 2 units and larger sizes
            // get no offset; with one, ExtraSmall gets -9, Small -8 and others -6.
            if (parameter == null) {
                switch (size) {
                    case TileSize.ExtraSmall:
                        return new Thickness(0, -2, 0, 0);
                    case TileSize.Small:
                        return new Thickness(0, -2, 0, 0);
                    default:
                        return new Thickness(0, 0, 0, 0);
                }
            }
            switch (size) {
                case TileSize.ExtraSmall:
                    return new Thickness(0, -9, 0, 0);
                case TileSize.Small:
                    return new Thickness(0, -8, 0, 0);
                default:
                    return new Thickness(0, -6, 0, 0);
            }
        }
    }
}
