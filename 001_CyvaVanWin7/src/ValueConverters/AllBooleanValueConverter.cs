/*
 * Returns true only when every bound value is true; no values at all also gives true.
 */
using System.Linq;

namespace CyvaVan.Win7.ValueConverters
{
    public class AllBooleanValueConverter : OneWayMultiValueConverter
    {
        public override object DoConvert(object[] values, object parameter)
        {
            return values.Cast<bool>().All(v => v);
        }
    }
}
