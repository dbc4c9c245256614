/*
 * Shows the element only when the first bool among the values is true and the first RGB mode found
 * is not Static. A missing bool reads as false and hides the element.
 */
using System.Linq;
using System.Windows;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Win7.ValueConverters
{
    public class DramRgbLedDelayVisibilityConverter : OneWayMultiValueConverter
    {
		public override object DoConvert(object[] values, object parameter)
        {
            bool softwareMode = values.OfType<bool>().FirstOrDefault();
            DramLedRgbMode mode = values.OfType<DramLedRgbMode>().FirstOrDefault();

			return softwareMode && mode != DramLedRgbMode.Static ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
