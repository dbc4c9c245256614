/*
 * Shows the RGB colour controls only for the Blinking, RandomChange and Shifting modes and
 * collapses them for any other mode. A value that is not a CalvelinProLedMode makes the cast
 * throw.
 */
using CyvaVan.Common.Shared.Settings.Led;
using System.Windows;

namespace CyvaVan.Win7.ValueConverters
{
    public class CalvelinProColorsRgbVisibilityConverter : OneWayValueConverter
    {
        protected override object DoConvert(object value, object parameter)
        {
            switch ((CalvelinProLedMode)value)
            {
                case CalvelinProLedMode.Blinking:
                case CalvelinProLedMode.RandomChange:
                case CalvelinProLedMode.Shifting:
                    return Visibility.Visible;
                default:
                    return Visibility.Collapsed;
            }
        }
    }
}
