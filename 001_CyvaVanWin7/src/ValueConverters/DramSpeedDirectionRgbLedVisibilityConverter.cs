/*
 * Shows the element only when three conditions hold together: the first bool is true, the first
 * sync delay is not Off, and the first RGB mode is not Static. Each input is the first value of
 * its type, and a missing bool counts as false.
 */
using System.Linq;
using System.Windows;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Win7.ValueConverters
{
    public class DramSpeedDirectionRgbLedVisibilityConverter : OneWayMultiValueConverter
    {
		public override object DoConvert(object[] values, object parameter)
        {
            bool hardwareMode = values.OfType<bool>().FirstOrDefault();
            DramLedSyncDelay ledSyncDelay = values.OfType<DramLedSyncDelay>().FirstOrDefault();
            DramLedRgbMode mode = values.OfType<DramLedRgbMode>().FirstOrDefault();

            if (hardwareMode && ledSyncDelay != DramLedSyncDelay.Off && mode != DramLedRgbMode.Static)
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }
    }
}
