/*
 * Returns false, which disables the checkbox, when the sensor at values[0] equals values[1] by
 * Equals. Any other pair returns true.
 */
using System;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Win7.ValueConverters
{
	public class SelfCheckboxEnableConverter : OneWayMultiValueConverter
	{
		#region Implementation of OneWayMultiValueConverter

		public override object DoConvert(object[] values, object parameter)
		{
			//Disable self in settings section
			return !values[0] /*sensor*/.Equals(values[1] /*vm*/);
		}

		#endregion
	}
}
