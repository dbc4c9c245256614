/*
 * Maps a brightness value onto a 20–100 display scale, while 0 and negatives give 0.
 */
using CyvaVan.Common;
using CyvaVan.Module.QuareVia;
using System;
using System.Linq;
using System.Windows;

namespace CyvaVan.Win7.ValueConverters.Sensors
{
	public class BrightnessScaleConverter : OneWayValueConverter
	{
		protected override object DoConvert(object value, object parameter)
		{
			var brightness = (int)value;

			if (brightness > 0)
			{
				// For example, 50 becomes floor(40)+20 = 60, 1 becomes 20, and 200 becomes 180,
				// which the clamp then cuts to 100.
				brightness = (int)Math.Floor((1.0 * brightness * 80) / 100) + 20;
			}

			return Math.Min(Math.Max(brightness, 0), 100);
		}
	}
}
