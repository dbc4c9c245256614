/*
 * Visible for any LedStripMode except None; None, null or a value of another type gives Collapsed.
 * It is the same test as LedStripModeToEnabledConverter, expressed as Visibility.
 */
using System.Windows;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Win7.ValueConverters.Sensors {
    public class LedStripModeToVisibilityConverter : OneWayValueConverter {
        protected override object DoConvert(object value, object parameter) {
            var visibility = Visibility.Collapsed;

            if (value is LedStripMode) {
                visibility = ((LedStripMode) value) != LedStripMode.None
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }

            return visibility;
        }
    }
}
