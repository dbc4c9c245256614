/*
 * Counts LED parts for a LedStripMode through LedStripModeHelper and adds an integer parameter as
 * an offset; a value that is not a LedStripMode starts from 0.
 */
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Win7.ValueConverters.Sensors {
    public class LedStripModeToLedPartsCountConverter : OneWayValueConverter {
        protected override object DoConvert(object value, object parameter) {
            var ledPartCount = 0;

            if (value is LedStripMode) {
                ledPartCount = LedStripModeHelper.GetLedPartCount((LedStripMode) value);
            }

            int partsManualAdd;
            // A parameter that does not parse as an integer is ignored. For example, a helper
            // count of 3 gives 4 with "1" and 2 with "-1".
            if(parameter != null && int.TryParse(parameter.ToString(), out partsManualAdd)){
                ledPartCount += partsManualAdd;
            }

            return ledPartCount;
        }
    }
}
