/*
 * True for any LedStripMode except None; null or a value of another type gives false, which leaves
 * the bound control disabled.
 */
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Win7.ValueConverters.Sensors {
    class LedStripModeToEnabledConverter : OneWayValueConverter {
        protected override object DoConvert(object value, object parameter) {
            var isEnabled = false;

            if (value is LedStripMode) {
                isEnabled = ((LedStripMode) value) != LedStripMode.None;
            }

            return isEnabled;
        }
    }
}
