/*
 * Shows the element only when the bound value implements IContainsFirmwareVersion. Null or any
 * other object collapses it.
 */
using System.Windows;
using CyvaVan.Core.ViewModels;

namespace CyvaVan.Win7.ValueConverters
{
	public class HasFirmwareVisibilityConverter : OneWayValueConverter
	{
		protected override object DoConvert(object value, object parameter)
		{
			return value is IContainsFirmwareVersion ? Visibility.Visible : Visibility.Collapsed;
		}
	}
}
