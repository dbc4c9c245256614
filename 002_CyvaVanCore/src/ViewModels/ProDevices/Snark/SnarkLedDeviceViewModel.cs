/*
 * Passes the Snark device's instance, services and sensor factory to the lighting base class and
 * sets only its title key, keeping the base's strips.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.BarbudaAntigua;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.ProDevices.Snark
{
    /// <summary>
    /// The Snark lighting device with its two channels.
    /// </summary>
    public class SnarkLedDeviceViewModel : ProDeviceLedDeviceViewModelBase
    {
        public SnarkLedDeviceViewModel(DeviceInstance instance, IAppCommonServices appCommonServices, SensorViewModelFactory factory)
            : base(instance, appCommonServices, factory)
        {
            this.Title = "SnarkLedDevice.Title";
        }
    }
}
