/*
 * Supplies a new array of color counts on each call: two to seven in AlternatingColor mode, and
 * one to seven in every other RGB mode.
 */
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Win7.ValueConverters
{
	public class DramColorNumbersConverter : OneWayValueConverter
	{
		protected override object DoConvert(object value, object parameter)
		{
			if ((DramLedRgbMode)value == DramLedRgbMode.AlternatingColor)
			{
				return new[] { 2, 3, 4, 5, 6, 7 };
			}
			else
			{
				return new[] { 1, 2, 3, 4, 5, 6, 7 };
			}
		}
	}
}
