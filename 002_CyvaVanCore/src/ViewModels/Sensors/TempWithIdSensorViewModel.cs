using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels.Sensors
{
    /// <summary>
    /// A temperature sensor that carries the key its collection finds it by.
    /// </summary>
    public class TempWithIdSensorViewModel<TId> : TemperatureSensorViewModel
    {
        public TempWithIdSensorViewModel(TId sensorId, DeviceViewModelBase parent, string sensorName, IAppCommonServices appServices, int orderNumber, bool registerPool)
            : base(parent, sensorName, appServices, orderNumber)
        {
            this.SensorId = sensorId;
            if (registerPool)
            {
                this.RegisterInPool();
            }
        }

        public TId SensorId { get; }
    }
}
