/*
 * Shows a warning when the bound collection view holds any firmware-updateable device that is
 * Barbuda and cannot be upgraded over USB. OfType skips items of other types.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using CyvaVan.Core.ViewModels;

namespace CyvaVan.Win7.ValueConverters.DeviceUpdateConverters
{
	public class DeviceUpdateBarbudaWarningVisibility : OneWayValueConverter
	{
		protected override object DoConvert(object value, object parameter)
		{
			var view = value as ICollectionView;
			return view.OfType<FirmwareUpdateableDeviceViewModel>().Any(d => d.Device.IsBarbuda && !d.Device.CanUpgradeFirmwareWithUsb) ?
				Visibility.Visible :
				Visibility.Collapsed;
		}
	}
}
