/*
 * Shows pump mode controls only for the H80i and H100i models; every other CoolitModel value gives
 * Collapsed.
 */
using System.Windows;
using CyvaVan.Module.HidDevices.Coolit;

namespace CyvaVan.Win7.ValueConverters.Sensors {
    public class CoolitPumpModesVisibilityConverter : OneWayValueConverter {
        protected override object DoConvert(object value, object parameter) {
            return (CoolitModel)value == CoolitModel.H80i || (CoolitModel)value == CoolitModel.H100i
                ? Visibility.Visible
                : Visibility.Collapsed;
        }
    }
}
