using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Win7.ValueConverters
{
    /// <summary>
    /// Checks whether an ISensorViewModel and a List aren't null and
    /// whether the instance key of the sensor is included in the List. Only returns true, when
    /// all the conditions are met.
    /// </summary>
    public class DramLedSettingModulesConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter,
            CultureInfo culture)
        {
            ISensorViewModel sensor = values[0] as ISensorViewModel;
            List<SensorInstance> list = values[1] as List<SensorInstance>;
            // The null checks run before Contains and InstanceKey are read, so an unbound or
            // wrong-typed value gives false instead of an exception.
            return sensor != null && list != null && list.Contains(sensor.InstanceKey);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            CultureInfo culture)
        {
            // Display only; bindings must be one-way.
            throw new NotSupportedException();
        }

        #endregion
    }
}
