/*
 * Shows the element only when the first bool is true, the first sync delay is not Off, and the
 * first DRAM LED mode is not Off. Inputs are matched by type rather than position, and a missing
 * bool counts as false.
 */
using System.Linq;
using System.Windows;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Win7.ValueConverters
{
    public class DramSpeedDirectionSingleLedVisibilityConverter : OneWayMultiValueConverter
    {
		public override object DoConvert(object[] values, object parameter)
        {
            bool hardwareMode = values.OfType<bool>().FirstOrDefault();
            DramLedSyncDelay ledSyncDelay = values.OfType<DramLedSyncDelay>().FirstOrDefault();
            DramLedMode mode = values.OfType<DramLedMode>().FirstOrDefault();

            if (hardwareMode && ledSyncDelay != DramLedSyncDelay.Off && mode != DramLedMode.Off)
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }
    }
}
