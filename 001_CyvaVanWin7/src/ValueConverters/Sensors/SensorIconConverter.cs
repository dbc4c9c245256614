/*
 * Looks up the icon template for the bound sensor's runtime type; unsupported types throw
 * ArgumentException.
 */
using System;

namespace CyvaVan.Win7.ValueConverters.Sensors
{
    public class SensorIconConverter : OneWayValueConverter
    {
        protected override Object DoConvert(Object value, Object parameter)
        {
            var res = ConfigureSensorTemplatesDefinitions.GetSensorIcon(value);
            return res;
        }
    }
}
