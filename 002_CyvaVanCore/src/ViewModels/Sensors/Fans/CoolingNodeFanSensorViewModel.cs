using CyvaVan.Common.Shared.Utils;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Coolit;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.Sensors.Fans
{
    /// <summary>
    /// A header of the Cooling Node, which takes a fan or a pump.
    /// </summary>
    public class CoolingNodeFanSensorViewModel : CoolitFanSensorViewModel
    {
        public CoolingNodeFanSensorViewModel(CoolitSensorID sensorId, DeviceViewModelBase parent, string sensorName, IAppCommonServices appCommonServices)
            : base(sensorId, parent, sensorName, appCommonServices)
        {
        }

        protected override FanPumpType FanPumpType => FanPumpType.CoolingNodeFanPump;
    }
}
