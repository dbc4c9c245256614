using System;
using System.ComponentModel;
using System.Globalization;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Win7.ValueConverters.Sensors
{
    /// <summary>
    /// Turns a temperature scale into its unit text: Celsius gives "°C", Fahrenheit "°F".
    /// </summary>
    public class TemperatureTypeConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is TemperatureType type)
            {
                return type == TemperatureType.Celsius ? "°C" : "°F";
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
