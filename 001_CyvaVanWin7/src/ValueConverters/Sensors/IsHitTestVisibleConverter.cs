/*
 * Returns true for tile view models that react to the pointer: LED color sensors, temperature
 * sensors, the LED strip group types, alert reset tiles and fan sensors. Anything else, null
 * included, gives false.
 */
using System.Diagnostics.CodeAnalysis;
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Fans;

namespace CyvaVan.Win7.ValueConverters.Sensors {
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class IsHitTestVisibleConverter : OneWayValueConverter {

        protected override object DoConvert(object value, object parameter) {
            return value is LedColorSensorViewModelBase               ||
                   value is TemperatureSensorViewModel                ||
                   value is LedStripGroupViewModel                    ||
                   value is JotunLedStripGroupViewModel               ||
                   value is CrystalLedStripGroupViewModel             ||
                   value is AlertStateResetTileViewModel              ||
                   IsHitTestVisibleFanSensor(value);
        }

        /// <summary>
        /// A ProDeviceFanSensorViewModel returns here with IsDetecting negated, so it is
        /// hit-testable only while not detecting and never reaches the FanSpeedSensorViewModel
        /// test.
        /// </summary>
        private bool IsHitTestVisibleFanSensor(object value) {
            if (value is ProDeviceFanSensorViewModel) {
                return !((ProDeviceFanSensorViewModel)value).IsDetecting;
            }

            return value is FanSpeedSensorViewModel;
        }
    }
}
