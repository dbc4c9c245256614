/*
 * Checks the sync checkbox when values[0] is a DRAM LED colour sensor whose instance key appears
 * in the SensorInstance list at values[1]. Either value being null or of another type gives false.
 */
using System;
using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Win7.ValueConverters
{
    public class DramModuleSyncCheckboxConverter : OneWayMultiValueConverter
    {
        #region Implementation of OneWayMultiValueConverter

        public override object DoConvert(object[] values, object parameter)
        {
            var instances = values[1] as List<SensorInstance>;
            var sensor = values[0] as DramBaseLedColorSensorViewModel;
            if (instances == null || sensor == null)
                return false;
            return instances.Contains(sensor.InstanceKey);
        }

        #endregion
    }
}
