/*
 * True only when value and parameter are both LedStripGroupViewModel instances and the value's
 * Equals accepts the parameter; every other combination, nulls included, gives false.
 */
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Win7.ValueConverters.Sensors {
    public class LedStripSelectedConverter : OneWayValueConverter {
        protected override object DoConvert(object value, object parameter) {
            bool isSelected = false;

            if (value is LedStripGroupViewModel && parameter is LedStripGroupViewModel) {
                isSelected = value.Equals(parameter);
            }
            
            return isSelected;
        }
    }
}
