/*
 * A floating-point sensor in amperes whose type label comes from the string provider; its order
 * number is -1 when none is given.
 */
using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels.Sensors
{
    public class CurrentSensorViewModel : FloatValueSensorViewModelBase
    {
        public CurrentSensorViewModel(DeviceViewModelBase parent, string sensorName, IAppCommonServices appServices, int orderNumber = -1)
            : base(parent, "MeasurementUnit.Ampere", sensorName, appServices, orderNumber)
        {
        }

        public override string TypeLabel => this.AppServices.StringProvider.GetString("SensorLabel.Current");
    }
}
