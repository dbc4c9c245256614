/*
 * Temperature sensor view model that carries a BarbudaSensorID, so the Barbuda collection
 * component can read its key through IBarbudaSensor.
 */
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.BarbudaAntigua.Barbuda;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.Sensors
{
    public class BarbudaTempSensorViewModel : TempWithIdSensorViewModel<BarbudaSensorID>, IBarbudaSensor
    {
       
        /// <summary>
        /// The ID goes to the generic base, which supplies the SensorId this class needs for
        /// IBarbudaSensor.
        /// </summary>
        public BarbudaTempSensorViewModel(BarbudaSensorID sensorId, DeviceViewModelBase parent, string sensorName,
            IAppCommonServices appCommonServices, int orderNumber = 0)
            : base(sensorId, parent, sensorName, appCommonServices, orderNumber, true)
        { }
    }
}
