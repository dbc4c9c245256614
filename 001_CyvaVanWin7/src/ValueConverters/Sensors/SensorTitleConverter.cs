/*
 * Builds a title from three bindings: a title string, a boxed Int32 format type and a temperature
 * unit string; other types throw InvalidCastException.
 */
using System;
using CyvaVan.Core.Utils;

namespace CyvaVan.Win7.ValueConverters.Sensors
{
	public class SensorTitleConverter : SensorConverterBase
	{
		public override Object DoConvert(Object[] values, Object parameter)
		{
            String sensorTitle = ( String ) values[ 0 ];
            Int32 formatType = ( Int32 ) values[ 1 ];
            String tempUnit = (String)values[2];
		    String result = SensorHelper.GetTitle(sensorTitle, formatType, tempUnit);
		    return result;
		}
	}
}
