/*
 * Shows the element only when the DRAM LED mode is Off; every other mode collapses it.
 */
using System.Windows;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Win7.ValueConverters
{
	public class DramBrightnessVisibilityConverter : OneWayValueConverter
    {
		protected override object DoConvert(object value, object parameter)
        {
            return (DramLedMode)value == DramLedMode.Off ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
