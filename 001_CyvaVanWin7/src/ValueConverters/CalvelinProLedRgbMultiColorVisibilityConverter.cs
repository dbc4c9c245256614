/*
 * Visible when the bound integer is greater than the number parsed from the string parameter, e.g.
 * value 3 with parameter "2" is visible and with "3" collapses.
 */
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.Utils;
using System.Windows;

namespace CyvaVan.Win7.ValueConverters
{
    public class CalvelinProLedRgbMultiColorVisibilityConverter : OneWayValueConverter
    {
        protected override object DoConvert(object value, object parameter)
        {
            int test = (int)value;
            int check = int.Parse(parameter as string);
            return check < test ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
