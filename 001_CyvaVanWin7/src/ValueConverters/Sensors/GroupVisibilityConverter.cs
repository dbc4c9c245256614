/*
 * Pairs a read-only element (parameter "ReadOnly") with a configuration element (any other
 * parameter). ReadOnly support shows the first, Configuration shows the second, and any other
 * GroupSupportType value hides both. The parameter must be non-null.
 */
using System.Windows;
using CyvaVan.Core.ViewModels.Sensors.Fans;

namespace CyvaVan.Win7.ValueConverters.Sensors {
    public class GroupVisibilityConverter : OneWayValueConverter {
        protected override object DoConvert(object value, object parameter) {
            var readOnly = parameter.ToString() == "ReadOnly";
            
            switch ((GroupSupportType)value) {
                case GroupSupportType.ReadOnly:
                    return readOnly ? Visibility.Visible : Visibility.Collapsed;
                case GroupSupportType.Configuration:
                    return readOnly ? Visibility.Collapsed : Visibility.Visible;
                default:
                    return Visibility.Collapsed;
            }
        }
    }
}
