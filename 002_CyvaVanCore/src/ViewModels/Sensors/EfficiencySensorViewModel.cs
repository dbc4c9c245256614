/*
 * Percentage sensor that adds nothing to the float value sensor base except the percent
 * measurement unit key.
 */
using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels.Sensors
{
    public class EfficiencySensorViewModel : FloatValueSensorViewModelBase
    {
        public EfficiencySensorViewModel(DeviceViewModelBase parent, string sensorName, IAppCommonServices appCommonServices) : base(parent, "MeasurementUnit.Percent", sensorName, appCommonServices)
        {
        }
    }
}
