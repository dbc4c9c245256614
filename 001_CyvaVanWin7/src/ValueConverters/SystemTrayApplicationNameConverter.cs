/*
 * Builds a tray label from the first bound value, a space and this assembly's version number.
 */
namespace CyvaVan.Win7.ValueConverters
{
    using System.Linq;

    public class SystemTrayApplicationNameConverter : OneWayMultiValueConverter
    {
        public override object DoConvert(object[] values, object parameter)
        {
            return string.Format("{0} {1}", values.First(), GetType().Assembly.GetName().Version);
        }
    }
}
