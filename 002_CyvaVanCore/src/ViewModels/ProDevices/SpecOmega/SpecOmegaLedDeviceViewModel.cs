/*
 * Passes the SpecOmega device's instance, services and sensor factory to the lighting base class
 * and sets only its title key, keeping the base's strips.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.BarbudaAntigua;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.ProDevices.SpecOmega
{
    /// <summary>
    /// The SpecOmega lighting device with its two channels.
    /// </summary>
    public class SpecOmegaLedDeviceViewModel : ProDeviceLedDeviceViewModelBase
    {
        public SpecOmegaLedDeviceViewModel(DeviceInstance instance, IAppCommonServices appCommonServices, SensorViewModelFactory factory)
            : base(instance, appCommonServices, factory)
        {
            this.Title = "SpecOmegaLedDevice.Title";
        }
    }
}
