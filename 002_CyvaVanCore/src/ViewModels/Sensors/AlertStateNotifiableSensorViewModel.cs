using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels.Sensors
{
    /// <summary>
    /// A lighting sensor: while an alert asks for all LEDs, its preview shows the alert's colour.
    /// </summary>
    public abstract class AlertStateNotifiableSensorViewModel<T> : SensorViewModelBase<T>
    {
        private bool isAlertStateEnabled;
        private RgbColor alertStateColor;

        protected AlertStateNotifiableSensorViewModel(DeviceViewModelBase parent, string measurementUnitKey, string sensorName, IAppCommonServices appServices, int orderNumber)
            : base(parent, measurementUnitKey, sensorName, appServices, orderNumber)
        {
        }

        public bool IsAlertStateEnabled
        {
            get { return this.isAlertStateEnabled; }
            set { this.Set(ref this.isAlertStateEnabled, value); }
        }

        public RgbColor AlertStateColor
        {
            get { return this.alertStateColor; }
            set { this.Set(ref this.alertStateColor, value); }
        }

        /// <summary>
        /// Whether the preview plays the effect, as the settings choose.
        /// </summary>
        public bool IsAnimationEnabled => this.AppServices.AppSettings.ClinkSettings.EnableMimicAnimation;
    }
}
