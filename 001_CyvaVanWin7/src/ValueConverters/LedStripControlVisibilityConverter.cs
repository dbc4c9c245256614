/*
 * Multi-binding converter that yields Visible only when the first two bound values are both
 * Visibility.Visible. Any other combination, or an input that is not a Visibility such as an unset
 * value, gives Collapsed. At least two values are required, and converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace CyvaVan.Win7.ValueConverters {
    public class LedStripControlVisibilityConverter : IMultiValueConverter {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            var visibility = Visibility.Collapsed;

            if (value[0] is Visibility && value[1] is Visibility) {
                visibility = (Visibility) value[0] == Visibility.Visible && (Visibility) value[1] == Visibility.Visible
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }

            return visibility;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
