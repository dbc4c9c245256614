/*
 * Gets a sensor title from the bound view model; a value that is not an ISensorViewModel is passed
 * on as null.
 */
using System;
using CyvaVan.Core.Utils;

namespace CyvaVan.Win7.ValueConverters.Sensors
{
    public class SensorBaseTitleConverter : OneWayValueConverter
    {
        protected override Object DoConvert(Object value, Object parameter)
        {
            var sensorBase = value as CyvaVan.Core.ViewModels.Sensors.ISensorViewModel;

            return SensorHelper.GetTitle(sensorBase, false);
        }
    }
}
