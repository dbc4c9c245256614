/*
 * Fits a chosen colour count to the counts the current mode allows and writes it to the sensor
 * view model. values[0] is the count, values[1] the mode and values[2] the view model; a count
 * outside the list becomes its first entry, e.g. 1 in Shifting mode becomes 2.
 */
using CyvaVan.Core.Utils;
using System;
using System.Globalization;
using System.Windows.Data;

namespace CyvaVan.Win7.ValueConverters
{
    public class CalvelinProColorNumbersSaturationConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            int[] colors = CalvelinProColorNumbersConverter.GetColors((Common.Shared.Settings.Led.CalvelinProLedMode)values[1]);
            int index = Array.IndexOf(colors, values[0]);

            index = index == -1 ? colors[0] : colors[index];
            (values[2] as Core.ViewModels.Sensors.AsetekProLedColorSensorViewModel).DialogNumberOfColors = index;

            return index;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Only the count goes back to its source; the mode and view model slots receive null.
            return new object[] { value, null, null };
        }
    }
}
