/*
 * Shows exactly one of a paired label and control. For Whiptail and cooling-node fan sensors, the
 * element with parameter "label" is hidden and the other is shown; for all other values it is the
 * reverse. The parameter must be non-null.
 */
using System.Windows;
using CyvaVan.Core.ViewModels.Sensors.Fans;

namespace CyvaVan.Win7.ValueConverters.Sensors {
    public class FanNodeDialogHeaderFanTypeVisibilityConverter : OneWayValueConverter {
        protected override object DoConvert(object value, object parameter) {
            var label = parameter.ToString() == "label";
            
            if (value is  WhiptailFanSensorViewModel || value is CoolingNodeFanSensorViewModel) {
                return label ? Visibility.Collapsed : Visibility.Visible;
            }
            
            return label ? Visibility.Visible : Visibility.Collapsed;
        }            
    }
}
