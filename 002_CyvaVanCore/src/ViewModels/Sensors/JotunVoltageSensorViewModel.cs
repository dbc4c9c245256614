/*
 * Voltage sensor view model extended with a JotunSensorID, so the Jotun collection component can
 * key it via IJotunSensor.
 */
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.BarbudaAntigua.Jotun;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.Sensors
{
    public class JotunVoltageSensorViewModel : VoltageSensorViewModel, IJotunSensor
    {

        public JotunVoltageSensorViewModel(JotunSensorID sensorId, DeviceViewModelBase parent, string sensorName, IAppCommonServices appCommonServices,
            int orderNumber = -1)
            : base(parent, appCommonServices, sensorName, true, orderNumber)
        {
            // The base constructor does not accept an ID, so the ID is set here once the base has
            // run.
            SensorId = sensorId;
        }

        public JotunSensorID SensorId { get; private set; }
    }
}
