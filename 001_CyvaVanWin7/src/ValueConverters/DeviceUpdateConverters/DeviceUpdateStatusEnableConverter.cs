/*
 * Returns true, which enables the bound control, for every update status except BootloaderInvalid.
 */
using CyvaVan.Core.Services.Update.Devices;

namespace CyvaVan.Win7.ValueConverters.DeviceUpdateConverters
{
    public class DeviceUpdateStatusEnableConverter : OneWayValueConverter
    {
		protected override object DoConvert(object value, object parameter)
		{
			return (DeviceUpdateStatus)value != DeviceUpdateStatus.BootloaderInvalid;
		}
	}
}
