/*
 * Looks up a localized label whose key is the enum member's name after a prefix. For example,
 * status Completed reads the key DeviceUpdateStatus.Completed.
 */
using CyvaVan.Win7.Services;

namespace CyvaVan.Win7.ValueConverters.DeviceUpdateConverters
{
	public class DeviceUpdateStatusToStringConverter : OneWayValueConverter
	{
		private static readonly LocalizationService Localizer = new LocalizationService();
		protected override object DoConvert(object value, object parameter)
		{
			return Localizer.GetString("DeviceUpdateStatus." + (Core.Services.Update.Devices.DeviceUpdateStatus)value);
		}
	}
}
