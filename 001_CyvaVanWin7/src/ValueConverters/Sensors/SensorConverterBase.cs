namespace CyvaVan.Win7.ValueConverters.Sensors
{
    /// <summary>
    /// Base of the sensor multi-value converters.
    /// </summary>
    public abstract class SensorConverterBase : OneWayMultiValueConverter
    {
        /// <summary>
        /// Formats the value with the number of decimals the sensor's kind has, in the current
        /// culture. For example, 41.26 of a temperature sensor gives "41.3".
        /// </summary>
        protected static string FormatDouble(object value, object sensor)
        {
            return DoublePrecisionFormatter.ToString(System.Convert.ToDouble(value), PrecisionHelper.GetPrecision(sensor));
        }
    }
}
