/*
 * Hides the status text only before an update starts. Every other status, finished or failed,
 * shows it.
 */
using System.Windows;
using CyvaVan.Core.Services.Update.Devices;

namespace CyvaVan.Win7.ValueConverters.DeviceUpdateConverters
{
	public class DeviceUpdateStatusTextVisibilityConverter : OneWayValueConverter
	{
		protected override object DoConvert(object value, object parameter)
		{
			var status = (DeviceUpdateStatus)value;
			if (status == DeviceUpdateStatus.NotStarted)
			{
				return Visibility.Collapsed;
			}
			return Visibility.Visible;
		}
	}
}
