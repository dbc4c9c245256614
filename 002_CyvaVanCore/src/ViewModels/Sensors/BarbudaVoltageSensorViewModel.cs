/*
 * Voltage sensor view model that adds a BarbudaSensorID, so the Barbuda collection component can
 * key it through IBarbudaSensor.
 */
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.BarbudaAntigua.Barbuda;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.Sensors
{
    public class BarbudaVoltageSensorViewModel : VoltageSensorViewModel, IBarbudaSensor
    {

        public BarbudaVoltageSensorViewModel(BarbudaSensorID sensorId, DeviceViewModelBase parent, string sensorName, IAppCommonServices appCommonServices,
            int orderNumber = -1)
            : base(parent, appCommonServices, sensorName, true, orderNumber)
        {
            // The base constructor takes no ID, so the ID is stored here after the base has run.
            SensorId = sensorId;
        }

        public BarbudaSensorID SensorId { get; private set; }
    }
}
