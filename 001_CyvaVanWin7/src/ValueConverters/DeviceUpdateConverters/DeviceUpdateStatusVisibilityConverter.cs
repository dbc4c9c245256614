using System.Windows;
using CyvaVan.Core.Services.Update.Devices;

namespace CyvaVan.Win7.ValueConverters.DeviceUpdateConverters
{
	public class DeviceUpdateStatusVisibilityConverter : OneWayValueConverter
	{
		/// <summary>
		/// When true, the element shows for the default-branch statuses instead of the listed ones.
		/// </summary>
		public bool IsInverted { get; set; }
		protected override object DoConvert(object value, object parameter)
		{
			// BarbudaCurrentCancelled is not listed, so it takes the default branch here.
			switch ((DeviceUpdateStatus)value)
			{
				case DeviceUpdateStatus.BarbudaCurrent:
				case DeviceUpdateStatus.Cancelled:
				case DeviceUpdateStatus.Skipped:
				case DeviceUpdateStatus.Completed:
				case DeviceUpdateStatus.Error:
					return Visible(!IsInverted);
				default:
					return Visible(IsInverted);
			}
		}

		private Visibility Visible(bool value) =>
			value ? Visibility.Visible : Visibility.Collapsed;
	}
}
