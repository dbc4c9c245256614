/*
 * Float sensor reporting fan speed in rpm, with its own notification options and an alert flag;
 * its dialog reset and save also restore and store those options.
 */
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels.Sensors.Fans
{
    public class FanSpeedSensorViewModel : FloatValueSensorViewModelBase, IHasNotificationOptions, IAlertStateTile
    {
        private bool isInAlertState;

        public FanSpeedSensorViewModel(DeviceViewModelBase parent, string sensorName, IAppCommonServices appCommonServices, bool registerPool, int orderNumber = -1) : 
            base(parent, "MeasurementUnit.rpm", sensorName, appCommonServices, orderNumber)
        {
            NotificationOptions = new NotificationOptionsViewModel(this, appCommonServices);
            // Registration in the pool happens only when the caller asks for it, which
            // ConfigurableFanSensorViewModel does not.
            if (registerPool)
            {
                RegisterInPool();
            }
        }

        public override string TypeLabel
        {
            get { return AppServices.StringProvider.GetString("SensorLabel.Fan"); }
        }

        public bool IsInAlertState
        {
            get { return isInAlertState; }
            set
            {
                Set(ref isInAlertState, value);
            }
        }

        public NotificationOptionsViewModel NotificationOptions { get; private set; }

        protected override void InternalResetDialogData()
        {
            base.InternalResetDialogData();
            // Notification options are restored after the base reset, so they follow the same
            // reset cycle as the other dialog fields.
            NotificationOptions.RestoreFromSettings();

        }

        protected override void InternalSaveDialogData()
        {
            base.InternalSaveDialogData();
            NotificationOptions.SaveToSettings();
        }
    }
}
