/*
 * Shows the element only in ColorFaderSlow or AlternatingColor RGB mode. Every other mode,
 * ColorFader and Static included, collapses it.
 */
using System.Windows;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Win7.ValueConverters
{
	public class DramColorsRgbVisibilityConverter : OneWayValueConverter
	{
		protected override object DoConvert(object value, object parameter)
		{
			return ((DramLedRgbMode)value == DramLedRgbMode.ColorFaderSlow || (DramLedRgbMode)value == DramLedRgbMode.AlternatingColor) ? Visibility.Visible : Visibility.Collapsed;
		}
	}
}
