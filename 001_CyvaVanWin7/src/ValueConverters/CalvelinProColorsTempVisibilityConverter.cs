/*
 * Shows the temperature colour controls only when the Calvelin Pro LED mode is
 * TemperatureGradient; any other mode collapses them.
 */
using CyvaVan.Common.Shared.Settings.Led;
using System.Windows;

namespace CyvaVan.Win7.ValueConverters
{
    public class CalvelinProColorsTempVisibilityConverter : OneWayValueConverter
    {
        protected override object DoConvert(object value, object parameter)
        {
            return (CalvelinProLedMode)value == CalvelinProLedMode.TemperatureGradient ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
