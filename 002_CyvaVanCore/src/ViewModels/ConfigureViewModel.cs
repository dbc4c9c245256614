using CyvaVan.Core.Services;
using CyvaVan.Core.Utils;
using CyvaVan.Core.ViewModels.Sensors;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace CyvaVan.Core.ViewModels
{
    /// <summary>
    /// The configure tab: every sensor, placed on the case picture or beside it.
    /// </summary>
    public class ConfigureViewModel : ViewModelBase
    {
        private readonly IAppCommonServices services;

        public ConfigureViewModel(IAppCommonServices services)
        {
            this.services = services;
            this.ChooseCaseImageCommand = new RelayCommand(this.ChooseCaseImage);
        }

        public SnapshotCollection<ISensorViewModel> Sensors => SensorViewModelPool.Instance.Sensors;

        public string CaseImage => this.services.AppSettings.CaseImage?.ImagePath;

        public RelayCommand ChooseCaseImageCommand { get; }

        /// <summary>
        /// The dialog keeps its own view model and saves the choice itself on OK.
        /// </summary>
        private async void ChooseCaseImage()
        {
            await this.services.DialogService.ShowDialog("ChooseCaseImage");
            this.RaisePropertyChanged(nameof(this.CaseImage));
        }
    }
}
