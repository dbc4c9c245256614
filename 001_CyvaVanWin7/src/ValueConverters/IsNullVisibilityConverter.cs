/*
 * A one-way binding converter that hides an element while its bound value is null and shows it
 * otherwise.
 */
namespace CyvaVan.Win7.ValueConverters
{
    using global::System;
    using global::System.Globalization;
    using global::System.Windows;
    using global::System.Windows.Data;

    public class IsNullVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Collapsed rather than Hidden, so the hidden element takes no layout space; the
            // parameter and target type are ignored.
            return value == null ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
