/*
 * Shows the element only in ColorFader, ColorFaderSlow or AlternatingColor RGB mode. Any other
 * mode, Static included, collapses it.
 */
using System.Windows;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Win7.ValueConverters
{
	public class DramPlateauSlopeRgbVisibilityConverter : OneWayValueConverter
    {
        protected override object DoConvert(object value, object parameter)
        {
            return ((DramLedRgbMode)value == DramLedRgbMode.ColorFader ||
                (DramLedRgbMode)value == DramLedRgbMode.ColorFaderSlow ||
                (DramLedRgbMode)value == DramLedRgbMode.AlternatingColor) ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
