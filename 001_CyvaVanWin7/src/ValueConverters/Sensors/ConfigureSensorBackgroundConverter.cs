/*
 * Turns a bound sensor view model into its background brush by its runtime type, using the shared
 * table in ConfigureSensorTemplatesDefinitions.
 */
using System;
using System.Windows.Media;

namespace CyvaVan.Win7.ValueConverters.Sensors
{
    public class ConfigureSensorBackgroundConverter : OneWayValueConverter
    {
        protected override Object DoConvert(Object value, Object parameter)
        {
            SolidColorBrush backgroundSolidColorBrush = ConfigureSensorTemplatesDefinitions.GetSensorBackground(value);
            return backgroundSolidColorBrush;
        }
    }
}
