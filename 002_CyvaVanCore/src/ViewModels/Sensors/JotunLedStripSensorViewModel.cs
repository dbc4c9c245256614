/*
 * Builds a fan-kit lighting channel whose groups are JotunLedStripGroupViewModel instances. The
 * base constructor calls CreateGroup once for each saved group identifier. This constructor then
 * shows the first group's colour and loads the dialog copies, which must come after the groups
 * exist.
 */
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.Sensors
{
    /// <summary>
    /// A lighting channel of a fan kit; its groups are the kit's.
    /// </summary>
    public class JotunLedStripSensorViewModel : LedStripSensorViewModelBase
    {
        public JotunLedStripSensorViewModel(ProDeviceSensorID sensorId, DeviceViewModelBase parentDevice, string sensorName, IAppCommonServices appServices)
            : base(parentDevice, sensorName, appServices, sensorId.LedIndex)
        {
            this.UpdateValue();
            this.ResetDialogData();
        }

        protected override LedStripGroupViewModel CreateGroup(string identifier, int index)
        {
            return new JotunLedStripGroupViewModel(this.ParentDevice, this, identifier, this.OriginalSensorName, this.AppServices, index);
        }
    }
}
