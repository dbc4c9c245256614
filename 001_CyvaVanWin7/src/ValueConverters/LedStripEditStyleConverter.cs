/*
 * Picks an edit style for an LED strip mode: LedStripEditStyle for LedStrip,
 * LedDramRGBProEditStyle for LedRGBPro, and LedFanEditStyle otherwise. The style is looked up
 * through a standalone element, so the lookup falls back to application-level resources.
 */
using System.Windows;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Win7.ValueConverters
{
	public class LedStripEditStyleConverter : OneWayValueConverter
	{
		public FrameworkElement Control = new FrameworkElement();
		protected override object DoConvert(object value, object parameter)
		{
			var m = (LedStripMode)value;
			var style = "LedFanEditStyle";;
			if (m == LedStripMode.LedStrip)
			{
				style = "LedStripEditStyle";
			}
			else if (m == LedStripMode.LedRGBPro)
			{
				style = "LedDramRGBProEditStyle";
			}
			return Control.FindResource(style) as Style;
		}
	}
}
