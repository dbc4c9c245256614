/*
 * Maps a TileSize to a fixed width or height, returning the width when the converter parameter's
 * text is exactly "Width" and the height for any other parameter.
 */
using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Win7.ValueConverters.Sensors
{
    public class TileLedSpFanSizeConverter : OneWayValueConverter
    {
        protected override object DoConvert(object value, object parameter)
        {
            TileSize tileSize = (TileSize)value;
            var isWidth = parameter.ToString() == "Width";
            switch (tileSize)
            {
                case TileSize.Large:
                    return isWidth ? 116 : 34;
                case TileSize.Medium:
                    return isWidth ? 74 : 24;
                // Any size other than Large or Medium gets 72 wide by 18 high.
                default:
                    return isWidth ? 72 : 18;
            }
        }
    }
}
