using System;
using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels.Sensors
{
    /// <summary>
    /// A memory module's LED. While the dialog is open, its preview runs from the dialog's start.
    /// </summary>
    public abstract class DramBaseLedColorSensorViewModel : LedColorSensorViewModelBase
    {
        private DateTime dialogTimestamp;

        protected DramBaseLedColorSensorViewModel(DeviceViewModelBase parent, string sensorName, IAppCommonServices appServices, int orderNumber = -1)
            : base(parent, sensorName, appServices, orderNumber)
        {
        }

        /// <summary>
        /// When the dialog opened; default while it is closed.
        /// </summary>
        public DateTime DialogTimestamp
        {
            get { return this.dialogTimestamp; }
            private set { this.Set(ref this.dialogTimestamp, value); }
        }

        protected override void InternalResetDialogData()
        {
            base.InternalResetDialogData();
            this.DialogTimestamp = DateTime.Now;
        }

        protected override void InternalSaveDialogData()
        {
            base.InternalSaveDialogData();
            this.DialogTimestamp = default(DateTime);
        }
    }
}
