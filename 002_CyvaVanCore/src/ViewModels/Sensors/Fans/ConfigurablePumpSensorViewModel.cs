/*
 * Keeps the configurable fan behaviour for a pump, changing only its label to the Pump string and
 * overriding FanPumpType to report Pump.
 */
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels.Sensors.Fans
{
    public class ConfigurablePumpSensorViewModel : ConfigurableFanSensorViewModel
    {
        public ConfigurablePumpSensorViewModel(DeviceViewModelBase parent, string sensorName, IAppCommonServices appCommonServices)
            : base(parent, sensorName, appCommonServices)
        {
        }

        public override string TypeLabel => this.AppServices.StringProvider.GetString("SensorLabel.Pump");

        protected override FanPumpType FanPumpType => FanPumpType.Pump;
    }
}
