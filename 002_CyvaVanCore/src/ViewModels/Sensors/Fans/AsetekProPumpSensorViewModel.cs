/*
 * An Asetek Pro pump: the configurable pump behaviour of its base, plus the key the sensor
 * collection finds it by, set once in the constructor.
 */
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.Sensors.Fans
{
    public class AsetekProPumpSensorViewModel : ConfigurableAsetekPumpSensorViewModel, IAsetekProSensor
    {
        public AsetekProPumpSensorViewModel(AsetekProSensorID sensorId, DeviceViewModelBase parent, string sensorName, IAppCommonServices appCommonServices)
            : base(parent, sensorName, appCommonServices)
        {
            this.SensorId = sensorId;
        }

        public AsetekProSensorID SensorId { get; }
    }
}
