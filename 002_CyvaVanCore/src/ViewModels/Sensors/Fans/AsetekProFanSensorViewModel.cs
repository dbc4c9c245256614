/*
 * An Asetek Pro fan that carries its key for the sensor collection and labels itself as a fan. Its
 * default group is the parent device's temperature sensor, or null when the parent is not a
 * ValvoNiaViewModelBase.
 */
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.Sensors.Fans
{
    public class AsetekProFanSensorViewModel : ConfigurableAsetekFanSensorViewModel, IAsetekProSensor
    {
        public AsetekProFanSensorViewModel(AsetekProSensorID sensorId, DeviceViewModelBase parent, string sensorName, IAppCommonServices appCommonServices)
            : base(parent, sensorName, appCommonServices)
        {
            this.SensorId = sensorId;
        }

        public AsetekProSensorID SensorId { get; }

        public override string TypeLabel => this.AppServices.StringProvider.GetString("SensorLabel.Fan");

        public override ISensorViewModel GetDefaultGroup()
        {
            return (this.ParentDevice as ValvoNiaViewModelBase)?.TemperatureSensor;
        }
    }
}
