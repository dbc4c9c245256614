/*
 * Temperature sensor view model keyed by a JotunSensorID, readable by the Jotun collection
 * component through IJotunSensor.
 */
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.BarbudaAntigua.Jotun;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.Sensors
{
    public class JotunTempSensorViewModel : TempWithIdSensorViewModel<JotunSensorID>, IJotunSensor
    {
       
        /// <summary>
        /// The base stores the ID and provides the SensorId that IJotunSensor requires.
        /// </summary>
        public JotunTempSensorViewModel(JotunSensorID sensorId, DeviceViewModelBase parent, string sensorName,
            IAppCommonServices appCommonServices, int orderNumber = 0)
            : base(sensorId, parent, sensorName, appCommonServices, orderNumber, true)
        { }
    }
}
