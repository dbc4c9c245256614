using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels.Sensors.Fans
{
    /// <summary>
    /// A curve fan that follows a temperature sensor the user chooses, found by its key.
    /// </summary>
    public class ConfigurableFanSensorWithGroupViewModel<TId> : ProDeviceFanSensorViewModel
    {
        public ConfigurableFanSensorWithGroupViewModel(TId sensorId, DeviceViewModelBase parent, string sensorName, IAppCommonServices appCommonServices)
            : base(parent, sensorName, appCommonServices)
        {
            this.SensorId = sensorId;
        }

        public TId SensorId { get; }
    }
}
