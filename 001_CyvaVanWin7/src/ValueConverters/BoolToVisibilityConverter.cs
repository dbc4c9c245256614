/*
 * Maps a bool to Visible or Hidden, so a hidden element keeps its layout space. With a bool
 * parameter, it shows the element only on a match: value false with parameter false gives Visible.
 */
using System;
using System.Windows;

namespace CyvaVan.Win7.ValueConverters
{
    public class BoolToVisibilityConverter : OneWayValueConverter
    {
        #region Overrides of OneWayValueConverter

        protected override object DoConvert(object value, object parameter)
        {
            if (parameter == null)
            {
                return (bool)value ? Visibility.Visible : Visibility.Hidden;
            }

            return ((bool)value).Equals((bool)parameter) ? Visibility.Visible : Visibility.Hidden;
        }

        #endregion
    }
}
