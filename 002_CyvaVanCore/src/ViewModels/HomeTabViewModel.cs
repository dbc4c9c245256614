using System.Collections.ObjectModel;
using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels
{
    /// <summary>
    /// The home tab: a tile for each device, and the alert reset tile.
    /// </summary>
    public class HomeTabViewModel
    {
        public HomeTabViewModel(IAppCommonServices services)
        {
            this.Devices = services.DevicesPool.Devices;
            this.AlertStateReset = new AlertStateResetTileViewModel(services);
        }

        public ObservableCollection<DeviceViewModelBase> Devices { get; }

        public AlertStateResetTileViewModel AlertStateReset { get; }
    }
}
