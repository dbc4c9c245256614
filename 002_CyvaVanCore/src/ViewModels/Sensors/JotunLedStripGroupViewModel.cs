using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels.Sensors
{
    /// <summary>
    /// A group of LEDs on a fan kit's channel, which plays the kit's own set of effects.
    /// </summary>
    public class JotunLedStripGroupViewModel : LedStripGroupViewModel
    {
        public JotunLedStripGroupViewModel(DeviceViewModelBase parentDevice, LedStripSensorViewModelBase parentViewModel, string identifier, string sensorName, IAppCommonServices appServices, int index)
            : base(parentDevice, parentViewModel, identifier, sensorName, appServices, index)
        {
        }
    }
}
