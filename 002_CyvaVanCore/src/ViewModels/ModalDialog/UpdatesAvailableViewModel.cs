/*
 * Exposes the SoftwareUpdateService's current and latest versions and its never-check flag to the
 * dialog, and binds the update command to the service's OnUpdate.
 */
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels.ModalDialog
{
    /// <summary>
    /// A newer program is out: open its download page, or stop asking.
    /// </summary>
    public class UpdatesAvailableViewModel : ViewModelBase
    {
        private readonly SoftwareUpdateService updates;

        public UpdatesAvailableViewModel(SoftwareUpdateService updates)
        {
            this.updates = updates;
            this.UpdateCommand = new RelayCommand(updates.OnUpdate);
        }

        public Version CurrentVersion => this.updates.CurrentVersion;

        public Version LatestVersion => this.updates.LatestVersion;

        public bool IsNeverCheckUpdates
        {
            get { return this.updates.IsNeverCheckUpdates; }
            // Writes straight through to the service; no change notification is raised here.
            set { this.updates.IsNeverCheckUpdates = value; }
        }

        public RelayCommand UpdateCommand { get; }
    }
}
