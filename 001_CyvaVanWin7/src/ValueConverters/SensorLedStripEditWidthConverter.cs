using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Win7.ValueConverters
{
    /// <summary>
    /// converts led strip type to elmetec link width
    /// </summary>
    public class SensorLedStripEditWidthConverter : OneWayValueConverter
    {
        /// <summary>
        /// Fan strips get width 66 and every other mode gets 137; value must be a LedStripMode.
        /// </summary>
        protected override object DoConvert(object value, object parameter)
        {
            LedStripMode ledStripModeParameter = (LedStripMode) value;
            return ledStripModeParameter == LedStripMode.Fan ? 66 : 137;
        }
    }
}
