/*
 * Picks a button style for an LED strip mode: LedStripButtonStyle for LedStrip and
 * LedFanButtonStyle for any other mode. The style is found through a detached element, so the
 * lookup reaches application resources.
 */
using System.Windows;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Win7.ValueConverters
{
	public class LedStripButtonStyleConverter : OneWayValueConverter
	{
		public FrameworkElement Control = new FrameworkElement();

		protected override object DoConvert(object value, object parameter)
		{
			var m = (LedStripMode)value;
			var style = "LedFanButtonStyle";
			if (m == LedStripMode.LedStrip)
			{
				style = "LedStripButtonStyle";
			}
			return Control.FindResource(style) as Style;  
		}
	}
}
