/*
 * Gives sensor tiles the AppForegroundBrush resource, but returns null for voltage and load sensor
 * view models; null or any other value gets the resource.
 */
using CyvaVan.Common;
using CyvaVan.Core.ViewModels.Sensors;
using System.Windows;

namespace CyvaVan.Win7.ValueConverters.Sensors
{
    public class TileBorderConverter : OneWayValueConverter
    {
        protected override object DoConvert(object value, object parameter)
        {
            if (value is VoltageSensorViewModel || value is LoadSensorViewModel)
            {
                return null;
            }
            return Application.Current.Resources["AppForegroundBrush"];
        }
    }
}
