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
        /// Null while the check runs.
        /// </summary>
        public UpdatesService.SoftwareUpdatesStatus? Status
        {
            get { return this.status; }
            private set { this.Set(ref this.status, value); }
        }

        public Task Completion { get; }

        private async Task Check()
        {
            this.Status = await this.updates.GetUpdatesAvailability();
            if (this.Status == UpdatesService.SoftwareUpdatesStatus.Available)
            {
                await this.services.DialogService.ShowDialog("UpdatesAvailable", new UpdatesAvailableViewModel(this.updates));
            }
        }
    }
}
