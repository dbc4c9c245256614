/*
 * Adds the integer parameter to a byte value, returning an int, e.g. 10 with parameter 5 gives 15.
 */
using System;

namespace CyvaVan.Win7.ValueConverters
{
    public class CalvelinProLedBoundConverter : OneWayValueConverter
    {
        protected override object DoConvert(object value, object parameter)
        {
            return (byte)value + System.Convert.ToInt32(parameter);
        }
    }
}
