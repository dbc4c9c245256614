/*
 * Shows the element only while the RGB mode is Static; every other mode collapses it.
 */
using System.Windows;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Win7.ValueConverters
{
	public class DramStaticColorRgbVisibilityConverter : OneWayValueConverter
	{
		protected override object DoConvert(object value, object parameter)
		{
			return (DramLedRgbMode)value == DramLedRgbMode.Static ? Visibility.Visible : Visibility.Collapsed;
		}
	}
}
