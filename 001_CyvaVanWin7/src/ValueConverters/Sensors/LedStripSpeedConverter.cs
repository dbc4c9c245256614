/*
 * Maps LedStripGroupSpeed to an integer position and back: Slow is 0, Medium 1 and Fast 2.
 */
using System;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Win7.ValueConverters.Sensors {
	public class LedStripSpeedConverter : System.Windows.Data.IValueConverter {
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			int ret = 0;

			// A null or non-speed value, or an unlisted enum value, stays 0.
			if (value is LedStripGroupSpeed) {
				switch ((LedStripGroupSpeed) value) {
					case LedStripGroupSpeed.Fast:
						ret = 2;
						break;
					case LedStripGroupSpeed.Medium:
						ret = 1;
						break;
					case LedStripGroupSpeed.Slow:
						ret = 0;
						break;
				}
			}

			return ret;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			var ret = LedStripGroupSpeed.Slow;

			int val;
			// Parsing the value's text means both 1 and "1" work. Any other integer, or text that
			// is not an integer such as "1.5", becomes Slow.
			if (int.TryParse(value.ToString(), out val)) {
				switch (val) {
					case 2:
						ret = LedStripGroupSpeed.Fast;
						break;
					case 1:
						ret = LedStripGroupSpeed.Medium;
						break;
					default:
						ret = LedStripGroupSpeed.Slow;
						break;
				}
			}

			return ret;
		}
	}
}
