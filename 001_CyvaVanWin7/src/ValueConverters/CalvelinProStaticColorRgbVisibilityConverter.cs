using CyvaVan.Common.Shared.Settings.Led;
using System.Windows;

namespace CyvaVan.Win7.ValueConverters
{
    /// <summary>
    /// Visible only in StaticColor mode. The value must be a CalvelinProLedMode, or the cast
    /// throws.
    /// </summary>
    public class CalvelinProStaticColorRgbVisibilityConverter : OneWayValueConverter
    {
        protected override object DoConvert(object value, object parameter)
        {
            return (CalvelinProLedMode)value == CalvelinProLedMode.StaticColor ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
