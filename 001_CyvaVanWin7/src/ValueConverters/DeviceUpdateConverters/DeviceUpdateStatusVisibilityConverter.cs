/*
 * Splits update statuses into finished ones (completed, error, skipped, cancelled and both
 * Barbuda-current statuses) and all others. Finished statuses show the element and the rest
 * collapse it. IsInverted swaps this, so an InProgress status with IsInverted true gives Visible.
 */
using System.Windows;
using CyvaVan.Core.Services.Update.Devices;

namespace CyvaVan.Win7.ValueConverters.DeviceUpdateConverters
{
	public class DeviceUpdateStatusVisibilityConverter : OneWayValueConverter
	{
		public bool IsInverted { get; set; }
		protected override object DoConvert(object value, object parameter)
		{
			// BarbudaCurrentCancelled is a finished status, so it is listed with the others here.
			switch ((DeviceUpdateStatus)value)
			{
				case DeviceUpdateStatus.BarbudaCurrent:
				case DeviceUpdateStatus.Cancelled:
				case DeviceUpdateStatus.Skipped:
				case DeviceUpdateStatus.Completed:
				case DeviceUpdateStatus.Error:
				case DeviceUpdateStatus.BarbudaCurrentCancelled:
					return Visible(!IsInverted);
				default:
					return Visible(IsInverted);
			}
		}

		private Visibility Visible(bool value) =>
			value ? Visibility.Visible : Visibility.Collapsed;
	}
}
