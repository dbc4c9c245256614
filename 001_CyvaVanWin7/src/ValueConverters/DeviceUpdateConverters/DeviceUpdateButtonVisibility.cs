/*
 * Decides whether one update button, chosen by the ButtonKind set in XAML, is visible for the
 * bound device view model. OK shows only when no device is bound and Cancel only when one is.
 * Retry and Skip show only for a device whose status is Error, Skipped or Cancelled.
 */
using System.Windows;
using CyvaVan.Core.Services.Update.Devices;
using CyvaVan.Core.ViewModels;

namespace CyvaVan.Win7.ValueConverters.DeviceUpdateConverters
{
    public class DeviceUpdateButtonVisibility : OneWayValueConverter
	{
		public DeviceUpdateButtonKind ButtonKind { get; set; }
		protected override object DoConvert(object value, object parameter)
		{
			var device = value as FirmwareUpdateableDeviceViewModel;
			switch (ButtonKind)
			{
				case DeviceUpdateButtonKind.OK:
					return device == null ? Visibility.Visible : Visibility.Collapsed;
				case DeviceUpdateButtonKind.Retry:
				case DeviceUpdateButtonKind.Skip:
					return (device != null && 
					(device.UpdateStatus == DeviceUpdateStatus.Error ||
					device.UpdateStatus == DeviceUpdateStatus.Skipped ||
					device.UpdateStatus == DeviceUpdateStatus.Cancelled)) ? Visibility.Visible : Visibility.Collapsed;
				case DeviceUpdateButtonKind.Cancel:
					return device != null ? Visibility.Visible : Visibility.Collapsed;
				// Any other ButtonKind hides the button.
				default:
					return Visibility.Collapsed;
			}
		}
	}
}
