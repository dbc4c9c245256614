/*
 * A load reading shown in percent, labelled with the localized load caption; everything else comes
 * from FloatValueSensorViewModelBase.
 */
using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels.Sensors
{
    public class LoadSensorViewModel : FloatValueSensorViewModelBase
    {
        public LoadSensorViewModel(DeviceViewModelBase parent, string sensorName, IAppCommonServices appServices, int orderNumber = -1)
            : base(parent, "MeasurementUnit.Percent", sensorName, appServices, orderNumber)
        {
        }

        public override string TypeLabel => this.AppServices.StringProvider.GetString("SensorLabel.Load");
    }
}
