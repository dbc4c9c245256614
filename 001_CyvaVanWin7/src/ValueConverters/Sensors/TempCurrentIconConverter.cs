using System;
using CyvaVan.Common.DevicesDefinitions.Coolit;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Win7.ValueConverters.Sensors
{
	public class TempCurrentIconConverter : OneWayMultiValueConverter
	{
		#region [  Methods  ]

		public override Object DoConvert(Object[] values, Object parameter)
		{
			// values[1] must be a boxed CoolitTemperatureType. Current gets the current icon, and
			// every other type gets the temperature icon.
			var virtualType = (CoolitTemperatureType)values[1] == CoolitTemperatureType.Current ? typeof(CurrentSensorViewModel) : typeof ( TemperatureSensorViewModel );
			return ConfigureSensorTemplatesDefinitions.GetSensorIcon(virtualType);
		}
		#endregion
	}
}
