/*
 * Gives the Antigua lighting receiver its title and lets it take firmware over USB. The Pro
 * lighting base supplies both channels, the data handling and the start of a firmware update.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.BarbudaAntigua.Antigua
{
    /// <summary>
    /// The lighting receiver with its two channels.
    /// </summary>
    public class AntiguaLedDeviceViewModel : ProDeviceLedDeviceViewModelBase, IFirmwareUpdateable, IDeviceFirmwareStart
    {
        public AntiguaLedDeviceViewModel(DeviceInstance instance, IAppCommonServices appCommonServices, SensorViewModelFactory factory)
            : base(instance, appCommonServices, factory)
        {
            this.Title = "AntiguaLedDevice.Title";
        }

        public bool CanUpgradeFirmwareWithUsb => true;
    }
}
