/*
 * Shows a progress indicator only while an update is active: preparing, in a bootloader or Barbuda
 * DFU stage, in progress, with an invalid bootloader, or waiting to reinitialise. Every other
 * status collapses it.
 */
using System.Windows;
using CyvaVan.Core.Services.Update.Devices;

namespace CyvaVan.Win7.ValueConverters.DeviceUpdateConverters
{
	public class DeviceUpdateStatusProgressVisibilityConverter : OneWayValueConverter
	{
		protected override object DoConvert(object value, object parameter)
		{
			switch ((DeviceUpdateStatus)value)
			{
				case DeviceUpdateStatus.Prepare:
				case DeviceUpdateStatus.BootloaderDfu:
				case DeviceUpdateStatus.InProgress:
				case DeviceUpdateStatus.BarbudaDfu:
				case DeviceUpdateStatus.BootloaderInvalid:
				case DeviceUpdateStatus.WaitForReinit:
					return Visibility.Visible;
				default:
					return Visibility.Collapsed;
			}
		}
	}
}
