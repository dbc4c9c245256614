/*
 * Joins every bound value's text with single spaces, such as a number followed by its unit.
 */
using System;
using System.Linq;

namespace CyvaVan.Win7.ValueConverters
{
    internal class ValueWithMeasurementUnitConverter : OneWayMultiValueConverter
    {
        public override object DoConvert(object[] values, object parameter)
        {
            return String.Join(" ", values);
        }
    }
}
