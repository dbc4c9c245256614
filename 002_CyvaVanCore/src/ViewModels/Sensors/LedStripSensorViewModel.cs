/*
 * Builds a plain lighting channel from the LED index in the sensor ID. After the base creates the
 * saved groups, the constructor shows the first group's colour and loads the dialog copies from
 * settings.
 */
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.Sensors
{
    /// <summary>
    /// A lighting channel with nothing beyond what every channel has.
    /// </summary>
    public class LedStripSensorViewModel : LedStripSensorViewModelBase
    {
        public LedStripSensorViewModel(ProDeviceSensorID sensorId, DeviceViewModelBase parentDevice, string sensorName, IAppCommonServices appServices)
            : base(parentDevice, sensorName, appServices, sensorId.LedIndex)
        {
            this.UpdateValue();
            this.ResetDialogData();
        }
    }
}
