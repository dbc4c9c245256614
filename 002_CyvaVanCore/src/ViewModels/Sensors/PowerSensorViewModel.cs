/*
 * A power reading shown in watts, labelled with the localized power caption; everything else comes
 * from FloatValueSensorViewModelBase.
 */
using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels.Sensors
{
    public class PowerSensorViewModel : FloatValueSensorViewModelBase
    {
        public PowerSensorViewModel(DeviceViewModelBase parent, string sensorName, IAppCommonServices appServices, int orderNumber = -1)
            : base(parent, "MeasurementUnit.Watt", sensorName, appServices, orderNumber)
        {
        }

        public override string TypeLabel => this.AppServices.StringProvider.GetString("SensorLabel.Power");
    }
}
