/*
 * Computes a progress-bar value from a multi-binding that carries an update status and an int
 * progress, each found by type. Failed, skipped, cancelled and Barbuda-current statuses fill the
 * bar to 100.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using CyvaVan.Core.Services.Update.Devices;

namespace CyvaVan.Win7.ValueConverters.DeviceUpdateConverters
{
	public class DeviceUpdateProgressBarMultiConverter : System.Windows.Data.IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			var status = values.OfType<DeviceUpdateStatus>().FirstOrDefault();
			switch (status)
			{
				case DeviceUpdateStatus.Error:
				case DeviceUpdateStatus.Skipped:
				case DeviceUpdateStatus.Cancelled:
				case DeviceUpdateStatus.BarbudaCurrent:
				case DeviceUpdateStatus.BarbudaCurrentCancelled:
					return 100.0;
				default:
					// If any bound value is null or DependencyProperty.UnsetValue, the bar shows
					// 0. Otherwise the first int becomes the value: status InProgress with 42
					// gives 42.0.
					if (values.Any(o => o == null || DependencyProperty.UnsetValue.Equals(o)))
					{
						return 0.0;
					}
					return (double)values.OfType<int>().FirstOrDefault();
			}
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
