/*
 * Builds the tip text for a device update from a multi-binding holding the status and the device
 * view model, each taken as the first value of its type. Without a device the tip is an empty
 * string. Both DFU stages and an invalid bootloader share one bootloader-mode message, and waiting
 * for reinit has its own message. A completed update shows the firmware-version label followed by
 * the device's FirmwareVersion; other statuses give an empty string.
 */
using System;
using System.Globalization;
using System.Linq;
using CyvaVan.Core.Services.Update.Devices;
using CyvaVan.Core.ViewModels;
using CyvaVan.Win7.Services;

namespace CyvaVan.Win7.ValueConverters.DeviceUpdateConverters
{
	public class DeviceUpdateTipConverter : System.Windows.Data.IMultiValueConverter
	{
		private static readonly LocalizationService Localizer = new LocalizationService();

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			var status = values.OfType<DeviceUpdateStatus>().FirstOrDefault();
			var device = values.OfType<FirmwareUpdateableDeviceViewModel>().FirstOrDefault();
			if (device == null)
			{
				return string.Empty;
			}
			switch (status)
			{
				case DeviceUpdateStatus.BootloaderDfu:
				case DeviceUpdateStatus.BarbudaDfu:
				case DeviceUpdateStatus.BootloaderInvalid:
					return Localizer.GetString("DeviceUpdateTip.BootloaderMode");
				case DeviceUpdateStatus.WaitForReinit:
					return Localizer.GetString("DeviceUpdateTip.WaitingForDevice");
				case DeviceUpdateStatus.Completed:
					return $"{Localizer.GetString("DeviceUpdateTip.FirmwareVersion")} {device.Device.FirmwareVersion}";
				default:
					return string.Empty;
			}
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
