/*
 * Picks the icon for a device update status. Before the update starts there is no icon. Failed,
 * skipped, cancelled and Barbuda-current statuses get an X mark, Completed gets a check, and every
 * other status gets a progress icon. All icons come from one resource dictionary shared across
 * instances.
 */
using System;
using System.Windows;
using CyvaVan.Core.Services.Update.Devices;

namespace CyvaVan.Win7.ValueConverters.DeviceUpdateConverters
{
	public class DeviceUpdateStatusIconConverter : OneWayValueConverter
	{
		/// <summary>
		/// Loaded once and shared by all instances. The pack URI needs the CyvaVan assembly to hold
		/// Resources/Icons.xaml.
		/// </summary>
		private static readonly ResourceDictionary iconResources =
			new ResourceDictionary
			{
				Source = new Uri(@"pack://application:,,,/CyvaVan;component/Resources/Icons.xaml", UriKind.RelativeOrAbsolute)
			};

		protected override object DoConvert(object value, object parameter)
		{
			switch ((DeviceUpdateStatus)value)
			{
				case DeviceUpdateStatus.NotStarted:
					return null;
				case DeviceUpdateStatus.Error:
				case DeviceUpdateStatus.Skipped:
				case DeviceUpdateStatus.Cancelled:
				case DeviceUpdateStatus.BarbudaCurrent:
				case DeviceUpdateStatus.BarbudaCurrentCancelled:
					return iconResources["Icon.Xmark"];
				case DeviceUpdateStatus.Completed:
					return iconResources["Icon.Check"];
				default:
					return iconResources["Icon.Progress"];
			}
		}
	}
}
