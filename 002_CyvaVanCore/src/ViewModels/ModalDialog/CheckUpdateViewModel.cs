using System.Threading.Tasks;
using CyvaVan.Core.Services;
using GalaSoft.MvvmLight;

namespace CyvaVan.Core.ViewModels.ModalDialog
{
    /// <summary>
    /// Asks the update server for a newer program, and offers it when there is one.
    /// </summary>
    public class CheckUpdateViewModel : ViewModelBase
    {
        private readonly SoftwareUpdateService updates;
        private readonly IAppCommonServices services;
        private UpdatesService.SoftwareUpdatesStatus? status;

        public CheckUpdateViewModel(SoftwareUpdateService updates, IAppCommonServices services)
        {
            this.updates = updates;
            this.services = services;
            this.Completion = this.Check();
        }

        /// <summary>
        /// The string key of the check's result; empty while the check runs.
        /// </summary>
        public string Status => this.status?.ToString() ?? string.Empty;

        public Task Completion { get; }

        private async Task Check()
        {
            this.status = await this.updates.GetUpdatesAvailability();
            this.RaisePropertyChanged(nameof(this.Status));
            if (this.status == UpdatesService.SoftwareUpdatesStatus.Available)
            {
                await this.services.DialogService.ShowDialog("UpdatesAvailable", new UpdatesAvailableViewModel(this.updates));
            }
        }
    }
}
