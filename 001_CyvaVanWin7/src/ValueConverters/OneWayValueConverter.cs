using System;
using System.Globalization;
using System.Windows.Data;

namespace CyvaVan.Win7.ValueConverters
{
    /// <summary>
    /// Base of the converters that only convert from source to target; ConvertBack is not
    /// supported.
    /// </summary>
    public abstract class OneWayValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return this.DoConvert(value, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        protected abstract object DoConvert(object value, object parameter);
    }
}
