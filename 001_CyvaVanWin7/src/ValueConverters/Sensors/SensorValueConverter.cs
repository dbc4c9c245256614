/*
 * Formats values[0], a boxed double, with the decimal places that PrecisionHelper chooses for the
 * sensor object in values[1].
 */
using System;
using CyvaVan.Core.ViewModels.Sensors.Fans;

namespace CyvaVan.Win7.ValueConverters.Sensors
{
	public class SensorValueConverter : OneWayMultiValueConverter
	{
		public override Object DoConvert(Object[] values, Object parameter)
		{
			var value = (Double)values[0];
		    int precision = PrecisionHelper.GetPrecision(values[1]);
            return DoublePrecisionFormatter.ToString(value, precision);
		}
	}
}
