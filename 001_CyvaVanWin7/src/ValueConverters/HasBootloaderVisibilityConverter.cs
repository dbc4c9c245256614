/*
 * Shows the element only when the bound value implements IContainsBootloaderVersion. Null or any
 * other object collapses it.
 */
using System.Windows;
using CyvaVan.Core.ViewModels;

namespace CyvaVan.Win7.ValueConverters
{
	public class HasBootloaderVisibilityConverter : OneWayValueConverter
	{
		protected override object DoConvert(object value, object parameter)
		{
			return value is IContainsBootloaderVersion ? Visibility.Visible : Visibility.Collapsed;
		}
	}
}
