/*
 * Shows an element only while values[0], parsed as an int, lies within the inclusive range from
 * values[1] to values[2]. Fewer than three values, or any value that cannot be parsed, gives
 * Collapsed.
 */
using System.Windows;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Win7.ValueConverters
{
	class CountToVisibilityConverter : OneWayMultiValueConverter
	{
		public override object DoConvert(object[] values, object parameter)
		{
			var result = Visibility.Collapsed;
			int count, min, max;
			if (values != null && values.Length >= 3)
			{
				if (int.TryParse(values[0].ToString(), out count) && int.TryParse(values[1].ToString(), out min) && int.TryParse(values[2].ToString(), out max))
				{
					// Both ends are inclusive: count 3 with min 1 and max 3 is Visible.
					result = (count >= min && count <= max) ? Visibility.Visible : Visibility.Collapsed;
				}
			}
			return result;
		}
	}
}
