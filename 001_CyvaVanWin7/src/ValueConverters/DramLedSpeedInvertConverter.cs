/*
 * Mirrors a DRAM LED speed around 64 in both directions, so 10 shows as 54 and 54 converts back to
 * 10. ConvertBack uses Convert.ToInt32, so non-int numbers are accepted there.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CyvaVan.Win7.ValueConverters
{
    public class DramLedSpeedInvertConverter : IValueConverter
    {
        public const int MAX_SPEED = 64;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return MAX_SPEED - (int)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return MAX_SPEED - System.Convert.ToInt32(value);
        }
    }
}
