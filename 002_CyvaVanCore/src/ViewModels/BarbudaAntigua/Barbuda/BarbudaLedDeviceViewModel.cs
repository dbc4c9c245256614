using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.DataSerialization.Barbuda;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.BarbudaAntigua.Barbuda
{
    /// <summary>
    /// The lighting part of the case controller; its firmware is the controller's.
    /// </summary>
    public class BarbudaLedDeviceViewModel : ProDeviceLedDeviceViewModelBase
    {
        public BarbudaLedDeviceViewModel(DeviceInstance instance, IAppCommonServices appCommonServices, SensorViewModelFactory factory)
            : base(instance, appCommonServices, factory)
        {
            this.Title = "BarbudaLedDevice.Title";
        }

        /// <summary>
        /// The controller reads its lighting requests in its own family's tokens.
        /// </summary>
        protected override DeviceCommunicationData PrepareCommunicationData(byte[] data)
        {
            return new DeviceCommunicationData(this.InstanceKey, BarbudaPathTokenParser.Instance.CreateToken(BarbudaControllerType.Led), data);
        }
    }
}
