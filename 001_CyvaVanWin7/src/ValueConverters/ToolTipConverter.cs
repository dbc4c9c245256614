/*
 * Returns the longest text among the bound values, but only when every value's text is distinct;
 * any duplicate gives null.
 */
using System.Linq;

namespace CyvaVan.Win7.ValueConverters
{
    public class ToolTipConverter : OneWayMultiValueConverter
    {
        public override object DoConvert(object[] values, object parameter)
        {
            var result = values.Select(v => v.ToString()).Distinct().OrderByDescending(v => v.Length).ToList();

            if (result.Count != values.Length)
            {
                return null;
            }

            return result[0];
        }
    }
}
