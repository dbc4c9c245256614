/*
 * Shows the element when the bound protocol is at or above
 * ProDeviceProtocolHelper.FanDetectionProtocolLevel; any lower protocol collapses it.
 */
using CyvaVan.Common.DevicesDefinitions.ProDevices;
using System.Windows;

namespace CyvaVan.Win7.ValueConverters
{
    public class ConfigureButtonVisibilityConverter : OneWayValueConverter
    {
        protected override object DoConvert(object value, object parameter)
        {
            return (ProDeviceProtocol)value >= ProDeviceProtocolHelper.FanDetectionProtocolLevel ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
