/*
 * Returns the LED count that LedStripModeHelper gives for a LedStripMode, and 0 when the value is
 * not one, such as null.
 */
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Win7.ValueConverters.Sensors {
    public class LedStripModeToLedCountConverter : OneWayValueConverter {
        protected override object DoConvert(object value, object parameter) {
            int ledCount = 0;

            if (value is LedStripMode) {
                return LedStripModeHelper.GetLedCount((LedStripMode)value);
            }

            return ledCount;
        }
    }
}
