/*
 * Shows the copy button only when the index at values[1] is 0 and values[0] is a sensor whose
 * CopyConfigurationMode is not Hidden. Index 1, for example, always collapses it.
 */
using System.Windows;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Win7.ValueConverters.Sensors
{
	public class CopyToButtonVisibility : OneWayMultiValueConverter
	{
		public override object DoConvert(object[] values, object parameter)
		{
			var sensor = values[0] as ISensorViewModel; // view model
			var index = (int)values[1]; //index
			return index == 0 && sensor != null && sensor.CopyConfigurationMode != CopyConfigurationMode.Hidden ? 
				Visibility.Visible : Visibility.Collapsed;
		}
	}
}
