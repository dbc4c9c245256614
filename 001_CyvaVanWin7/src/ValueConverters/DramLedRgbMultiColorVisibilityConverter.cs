using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.Utils;
using System.Windows;

namespace CyvaVan.Win7.ValueConverters
{
    /// <summary>
    /// Same rule as the Calvelin Pro converter: visible when the parameter number is below the
    /// colour count.
    /// </summary>
    public class DramLedRgbMultiColorVisibilityConverter : OneWayValueConverter
    {
        protected override object DoConvert(object value, object parameter)
        {
            int test = (int)value;
            int check = int.Parse(parameter as string);
            return check < test ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
