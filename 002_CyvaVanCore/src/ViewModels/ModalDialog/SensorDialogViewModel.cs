/*
 * Backs the sensor dialog. LoadSensor points it at a sensor and builds its tabs, OkAction saves
 * that sensor, and the copy command opens a CopyConfigurationViewModel for it.
 */
using System.Collections.Generic;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace CyvaVan.Core.ViewModels.ModalDialog
{
    /// <summary>
    /// Edits one sensor: its settings, and its alerts where it has them.
    /// </summary>
    public class SensorDialogViewModel : ViewModelBase
    {
        private readonly IAppCommonServices services;
        private ISensorViewModel sensor;
        private List<SensorDialogTabViewModel> tabs = new List<SensorDialogTabViewModel>();

        public SensorDialogViewModel(IAppCommonServices services)
        {
            this.services = services;
            // Enabled only when a sensor is loaded and its copy mode is not Hidden.
            this.CopyCommand = new RelayCommand(this.Copy, () => this.Sensor != null && this.Sensor.CopyConfigurationMode != CopyConfigurationMode.Hidden);
        }

        public ISensorViewModel Sensor
        {
            get { return this.sensor; }
            private set { this.Set(ref this.sensor, value); }
        }

        public List<SensorDialogTabViewModel> Tabs
        {
            get { return this.tabs; }
            private set { this.Set(ref this.tabs, value); }
        }

        public RelayCommand CopyCommand { get; }

        public void LoadSensor(ISensorViewModel sensorViewModel)
        {
            // Called before the tabs are built, so they start from the sensor's reset dialog data.
            sensorViewModel.ResetDialogData();
            // The settings tab shows the sensor itself, and a notifications tab is added only for
            // IHasNotificationOptions sensors.
            var pages = new List<SensorDialogTabViewModel> { new SensorDialogTabViewModel(this.services.StringProvider.GetString("SensorDialog.Settings"), sensorViewModel) };
            if (sensorViewModel is IHasNotificationOptions notifying)
            {
                pages.Add(new SensorDialogTabViewModel(this.services.StringProvider.GetString("SensorDialog.Notifications"), notifying.NotificationOptions));
            }

            this.Sensor = sensorViewModel;
            this.Tabs = pages;
            // The copy condition depends on Sensor, so listeners are told to re-check it after the
            // switch.
            this.CopyCommand.RaiseCanExecuteChanged();
        }

        public void OkAction()
        {
            // Does nothing before a sensor is loaded.
            this.Sensor?.SaveWithNotification();
        }

        private void Copy()
        {
            this.services.DialogService.ShowDialog("CopyConfiguration", new CopyConfigurationViewModel(this.Sensor, this.services));
        }
    }
}
