/*
 * Holds a voltage reading under the volt unit key, and the caller decides whether it joins the
 * shared sensor pool.
 */
using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels.Sensors
{
    public class VoltageSensorViewModel : FloatValueSensorViewModelBase
    {
        public VoltageSensorViewModel(DeviceViewModelBase parent, IAppCommonServices appServices, string sensorName, bool registerPool, int orderNumber = -1)
            : base(parent, "MeasurementUnit.Volt", sensorName, appServices, orderNumber)
        {
            // When registerPool is false, the sensor stays out of the pool-wide list.
            if (registerPool)
            {
                this.RegisterInPool();
            }
        }

        public override string TypeLabel => this.AppServices.StringProvider.GetString("SensorLabel.Voltage");
    }
}
