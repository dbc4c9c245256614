/*
 * Turns a bool into Visible or Collapsed. With a bool parameter, it shows the element only when
 * the value equals that parameter, so a parameter of false inverts the result.
 */
using System;
using System.Windows;

namespace CyvaVan.Win7.ValueConverters
{
    public class BoolToCollapsedVisibilityConverter : OneWayValueConverter
    {
        #region Overrides of OneWayValueConverter

        protected override object DoConvert(object value, object parameter)
        {
            if (parameter == null)
            {
                return (bool)value ? Visibility.Visible : Visibility.Collapsed;
            }

            return ((bool)value).Equals((bool)parameter) ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion
    }
}
