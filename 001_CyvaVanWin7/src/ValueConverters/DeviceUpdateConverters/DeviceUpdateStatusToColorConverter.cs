/*
 * Colours the status red for failed, skipped, cancelled and Barbuda-current statuses. Otherwise it
 * uses AppForegroundBrush, read from Application.Current's resources on each conversion.
 */
using System.Windows;
using System.Windows.Media;
using CyvaVan.Core.Services.Update.Devices;

namespace CyvaVan.Win7.ValueConverters.DeviceUpdateConverters
{
	public class DeviceUpdateStatusToColorConverter : OneWayValueConverter
	{
		protected override object DoConvert(object value, object parameter)
		{
			switch ((DeviceUpdateStatus)value)
			{
				case DeviceUpdateStatus.Error:
				case DeviceUpdateStatus.Skipped:
				case DeviceUpdateStatus.Cancelled:
				case DeviceUpdateStatus.BarbudaCurrent:
				case DeviceUpdateStatus.BarbudaCurrentCancelled:
					return Brushes.Red;
				default:
					return Application.Current.Resources["AppForegroundBrush"];
			}
		}
	}
}
