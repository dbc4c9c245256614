/*
 * A Coolit pump that exposes its key through ICoolitSensor and registers itself in the pool only
 * after that key is set.
 */
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.Sensors.Fans
{
    public class CoolitPumpSensorViewModel : ConfigurablePumpSensorViewModel, ICoolitSensor
    {
        public CoolitPumpSensorViewModel(CoolitSensorID sensorId, DeviceViewModelBase parent, string sensorName, IAppCommonServices appCommonServices)
            : base(parent, sensorName, appCommonServices)
        {
            this.SensorId = sensorId;
            this.RegisterInPool();
        }

        public CoolitSensorID SensorId { get; }
    }
}
