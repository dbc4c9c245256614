/*
 * Turns a floating-point sensor reading into display text, either followed by its localized
 * measurement unit or shown alone. Each class can run as a multi-value converter through
 * DoConvert, or be called directly through GetSensorValueString, which packs the sensor into the
 * same three-slot array first.
 */
using System.Text;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Win7.Services;

namespace CyvaVan.Win7.ValueConverters.Sensors
{
    public class SensorValueWithMeasurementUnit : SensorConverterBase
    {
        public string GetSensorValueString(FloatValueSensorViewModelBase sensor, LocalizationService localizer)
        {
            // The slot order must match DoConvert: raw value first, then the sensor passed on to
            // FormatDouble, then the unit text from the localizer.
            object[] values = { sensor.Value, sensor, localizer.GetString(sensor.MeasurementUnitKey) };

            return (string)DoConvert(values, null);
        }

        public override object DoConvert(object[] values, object parameter)
        {
            var value = FormatDouble(values[0], values[1]);
            var view = (string) values[2];

            // The separating space is always added, so an empty unit string leaves a trailing
            // space.
            return value + " " + view;
        }
    }

    public class SensorValueWithoutMeasurementUnit : SensorConverterBase
    {
        public string GetSensorValueString(FloatValueSensorViewModelBase sensor, LocalizationService localizer)
        {
            object[] values = { sensor.Value, sensor, localizer.GetString(sensor.MeasurementUnitKey) };

            return (string)DoConvert(values, null);
        }

        public override object DoConvert(object[] values, object parameter)
        {
            var value = FormatDouble(values[0], values[1]);
            return value;
        }
    }
}
