/*
 * Shows the element only when the bound object implements IFirmwareUpdateable; null or any other
 * type collapses it.
 */
using CyvaVan.Core.ViewModels;
using System.Windows;

namespace CyvaVan.Win7.ValueConverters
{
    public class IsFirmwareUpdateableVisibilityConverter : OneWayValueConverter
    {
        protected override object DoConvert(object value, object parameter)
        {
            IFirmwareUpdateable firmwareUpdateable = value as IFirmwareUpdateable;
            return firmwareUpdateable != null ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
