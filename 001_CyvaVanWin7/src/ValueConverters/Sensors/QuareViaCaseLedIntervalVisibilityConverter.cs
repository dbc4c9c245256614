/*
 * Shows the interval setting only when the case LED mode is Animation; every other mode hides it,
 * and Hidden keeps its layout space.
 */
using CyvaVan.Common;
using CyvaVan.Module.QuareVia;
using System.Windows;

using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Win7.ValueConverters.Sensors
{
	public class QuareViaCaseLedIntervalVisibilityConverter : OneWayValueConverter
	{
		protected override object DoConvert(object value, object parameter)
		{
			var caseLedMode = (QuareViaCaseLedMode)value;

			return caseLedMode == QuareViaCaseLedMode.Animation ? Visibility.Visible : Visibility.Hidden;
		}
	}
}
