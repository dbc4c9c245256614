using System;
using System.Linq;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace CyvaVan.Core.ViewModels
{
    /// <summary>
    /// The tile that ends an alert: the service stops its alert actions and the sensors leave
    /// their alert state. It shows while the service reports an alert that was not reset.
    /// </summary>
    public class AlertStateResetTileViewModel : ObservableObject
    {
        private readonly IAppCommonServices services;
        private bool isAlertStateOn;

        public AlertStateResetTileViewModel(IAppCommonServices services)
        {
            this.services = services;
            this.ResetCommand = new RelayCommand(this.Reset);
            services.DataService.AlertSensor.Subscribe(sensor => this.IsAlertStateOn = true);
        }

        public RelayCommand ResetCommand { get; }

        public bool IsAlertStateOn
        {
            get { return this.isAlertStateOn; }
            private set { this.Set(ref this.isAlertStateOn, value); }
        }

        private void Reset()
        {
            this.services.DataService.ResetAlertState(this.services.AppSettings.CurrentProfile);
            foreach (IAlertStateTile tile in SensorViewModelPool.Instance.Sensors.Data.OfType<IAlertStateTile>())
            {
                tile.IsInAlertState = false;
            }

            this.IsAlertStateOn = false;
        }
    }
}
