/*
 * Returns opacity 0.5 for an object whose Position property, read by reflection, has the Settings
 * location, and 1 for any other location.
 */
using System;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Win7.ValueConverters.Sensors
{
    public class ConfigureSensorBackgroundOpacityConverter : OneWayValueConverter
    {
        protected override Object DoConvert(Object value, Object parameter)
        {
            ConfigurationTabSensorPosition position = value.GetType().GetProperty("Position").GetValue(value) as ConfigurationTabSensorPosition;
            return position.Location == ConfigurationTabSensorLocation.Settings ? 0.5 : 1d;
        }
    }
}
