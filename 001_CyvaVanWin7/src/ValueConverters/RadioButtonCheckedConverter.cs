/*
 * Binds a radio button's IsChecked to a shared source value: the button is checked when the value
 * equals the ConverterParameter, and only checking writes the parameter back.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace CyvaVan.Win7.ValueConverters {
	public class RadioButtonCheckedConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			return value.Equals(parameter);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			// Unchecking returns Binding.DoNothing, so the button losing its check does not
			// overwrite the value set by the newly checked one.
			return value.Equals(true) ? parameter : Binding.DoNothing ;
		}
	}
}
