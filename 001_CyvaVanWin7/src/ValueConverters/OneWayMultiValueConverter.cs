using System;
using System.Globalization;
using System.Windows.Data;

namespace CyvaVan.Win7.ValueConverters
{
    /// <summary>
    /// Base of the multi-value converters that only convert from sources to target; ConvertBack is
    /// not supported.
    /// </summary>
    public abstract class OneWayMultiValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return this.DoConvert(values, parameter);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public abstract object DoConvert(object[] values, object parameter);
    }
}
