using System.Linq;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors;
using GalaSoft.MvvmLight.Command;

namespace CyvaVan.Core.ViewModels
{
    /// <summary>
    /// The tile that ends an alert: the service stops its alert actions and the sensors leave
    /// their alert state.
    /// </summary>
    public class AlertStateResetTileViewModel
    {
        private readonly IAppCommonServices services;

        public AlertStateResetTileViewModel(IAppCommonServices services)
        {
            this.services = services;
            this.ResetCommand = new RelayCommand(this.Reset);
        }

        public RelayCommand ResetCommand { get; }

        private void Reset()
        {
            this.services.DataService.ResetAlertState(this.services.AppSettings.CurrentProfile);
            foreach (IAlertStateTile tile in SensorViewModelPool.Instance.Sensors.Data.OfType<IAlertStateTile>())
            {
                tile.IsInAlertState = false;
            }
        }
    }
}
