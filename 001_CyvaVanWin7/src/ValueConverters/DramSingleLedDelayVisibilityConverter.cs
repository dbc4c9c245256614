/*
 * Shows the element only when the first bool value is true and the first DRAM LED mode is anything
 * but Off. Values are found by type, and without a bool the element stays collapsed.
 */
using System.Linq;
using System.Windows;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Win7.ValueConverters
{
    public class DramSingleLedDelayVisibilityConverter : OneWayMultiValueConverter
    {
		public override object DoConvert(object[] values, object parameter)
        {
            bool softwareMode = values.OfType<bool>().FirstOrDefault();
            DramLedMode mode = values.OfType<DramLedMode>().FirstOrDefault();

			return softwareMode && mode != DramLedMode.Off ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
