/*
 * Holds what both liquid cooler models share: a firmware version that only subclasses set, and a
 * shortcut to the temperature sensor.
 */
using System.Linq;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Core.ViewModels
{
    /// <summary>
    /// A liquid cooler: its coolant temperature is the group its fan and pump follow.
    /// </summary>
    public abstract class ValvoNiaViewModelBase : DeviceWithCollectionViewModelBase, IContainsFirmwareVersion
    {
        private string firmwareVersion;

        protected ValvoNiaViewModelBase(DeviceInstance instance, IAppCommonServices appCommonServices)
            : base(instance, appCommonServices)
        {
            // Title holds a resource key, not the text that is shown.
            this.Title = "LiquidCoolerView.Title";
        }

        /// <summary>
        /// This is null until a temperature sensor is in Sensors; if there are several, the first
        /// one wins.
        /// </summary>
        public TemperatureSensorViewModel TemperatureSensor => this.Sensors.OfType<TemperatureSensorViewModel>().FirstOrDefault();

        public string FirmwareVersion
        {
            get { return this.firmwareVersion; }
            protected set { this.Set(ref this.firmwareVersion, value); }
        }
    }
}
