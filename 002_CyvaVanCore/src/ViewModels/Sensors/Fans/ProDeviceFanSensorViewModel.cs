using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels.Sensors.Fans
{
    /// <summary>
    /// A fan on a Pro protocol controller, which finds out how the fan is connected before it
    /// reports a speed.
    /// </summary>
    public class ProDeviceFanSensorViewModel : ConfigurableAsetekFanSensorViewModel
    {
        private bool isDetecting = true;

        public ProDeviceFanSensorViewModel(DeviceViewModelBase parent, string sensorName, IAppCommonServices appCommonServices)
            : base(parent, sensorName, appCommonServices)
        {
        }

        /// <summary>
        /// True until the first speed arrives.
        /// </summary>
        public bool IsDetecting
        {
            get { return this.isDetecting; }
            private set { this.Set(ref this.isDetecting, value); }
        }

        public override double Value
        {
            get
            {
                return base.Value;
            }

            set
            {
                base.Value = value;
                this.IsDetecting = false;
            }
        }
    }
}
