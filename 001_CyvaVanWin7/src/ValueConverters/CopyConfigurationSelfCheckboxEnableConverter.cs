/*
 * Returns true when the first two bound values differ, and false when they are equal.
 */
namespace CyvaVan.Win7.ValueConverters
{
    using System;

    public class CopyConfigurationSelfCheckboxEnableConverter : OneWayMultiValueConverter
    {
        public override object DoConvert(object[] values, object parameter)
        {
            // Calling Equals on values[0] throws if the first value is null.
            return !values[0].Equals(values[1]);
        }
    }
}
