/*
 * Runs firmware updates for a list of devices in sequence. Construction wraps each device in a
 * FirmwareUpdateableDeviceViewModel row and starts Run at once, exposing it as Completion. For
 * each row, Run picks a DeviceUpdateStrategyBase by device kind and wires a status callback that
 * writes the row's status and signals when a final status arrives. It waits for that signal before
 * moving on, and Skip and Cancel act on the strategy held in current.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CyvaVan.Core.Services;
using CyvaVan.Core.Services.Update.Devices;
using CyvaVan.Core.ViewModels.BarbudaAntigua.Antigua;
using CyvaVan.Core.ViewModels.BarbudaAntigua.Barbuda;
using CyvaVan.Core.ViewModels.Coolit;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace CyvaVan.Core.ViewModels.ModalDialog
{
    /// <summary>
    /// Updates the firmware of the devices one after the other, from the given file or from the
    /// server, showing each one's step and progress.
    /// </summary>
    public class DevicesUpdateProcessViewModel : ViewModelBase
    {
        /// <summary>
        /// These are the statuses that end a device's turn; Run waits for one of them after each
        /// strategy's Update returns.
        /// </summary>
        private static readonly DeviceUpdateStatus[] FinalStatuses =
        {
            DeviceUpdateStatus.Completed, DeviceUpdateStatus.Skipped, DeviceUpdateStatus.Cancelled,
            DeviceUpdateStatus.UpdateFailed, DeviceUpdateStatus.DownloadFailed, DeviceUpdateStatus.BootFailed,
        };

        private readonly DeviceViewModelsPool pool;
        private readonly CancellationTokenSource cancellation = new CancellationTokenSource();
        private DeviceUpdateStrategyBase current;

        public DevicesUpdateProcessViewModel(IAppCommonServices services, DeviceViewModelsPool pool, List<IFirmwareUpdateable> devices)
            : this(pool, devices, null)
        {
        }

        /// <summary>
        /// Items whose Device is not IFirmwareUpdateable are dropped.
        /// </summary>
        public DevicesUpdateProcessViewModel(IAppCommonServices services, DeviceViewModelsPool pool, List<BaseDevicesItemViewModel> items, string path)
            : this(pool, items.Select(i => i.Device).OfType<IFirmwareUpdateable>().ToList(), path)
        {
        }

        private DevicesUpdateProcessViewModel(DeviceViewModelsPool pool, List<IFirmwareUpdateable> devices, string path)
        {
            this.pool = pool;
            // Devices and the commands are set before Run starts, because Run reads Devices before
            // its first await.
            this.Devices = new ObservableCollection<FirmwareUpdateableDeviceViewModel>(devices.Select(d => new FirmwareUpdateableDeviceViewModel(d)));
            this.SkipCommand = new RelayCommand(() => this.current?.Skip());
            this.CancelCommand = new RelayCommand(this.Cancel);
            this.Completion = this.Run(path);
        }

        public static string DialogKey => "DevicesUpdateProcess";

        public ObservableCollection<FirmwareUpdateableDeviceViewModel> Devices { get; }

        public RelayCommand SkipCommand { get; }

        public RelayCommand CancelCommand { get; }

        /// <summary>
        /// Ends when every device is done.
        /// </summary>
        public Task Completion { get; }

        /// <summary>
        /// The strategy for the device's kind; null for a device the client cannot update.
        /// </summary>
        public static DeviceUpdateStrategyBase CreateStrategy(DeviceViewModelsPool pool, IFirmwareUpdateable device, Action<DeviceUpdateStatus> status, Action<int> progress, CancellationToken cancellationToken)
        {
            // The first matching case wins. The growler case passes the typed view model, and the
            // other cases pass the device as given.
            switch (device)
            {
                case GrowlerViewModel growler:
                    return new GrowlerUpdateStrategy(pool, growler, status, progress, cancellationToken);
                case AntiguaLedDeviceViewModel _:
                    return new AntiguaUpdateStrategy(pool, device, status, progress, cancellationToken);
                case AntiguaBootloaderDeviceViewModel _:
                    return new AntiguaBootloaderUpdateStrategy(pool, device, status, progress, cancellationToken);
                case BarbudaBootloaderDeviceViewModel _:
                    return new BarbudaBootloaderUpdateStrategy(pool, device, status, progress, cancellationToken);
                case ValvoNiaProViewModel _:
                    return new AsetekProUpdateStrategy(pool, device, status, progress, cancellationToken);
                default:
                    return null;
            }
        }

        private async Task Run(string path)
        {
            // A snapshot is iterated, so changes to the collection during the awaits do not
            // disturb the loop.
            foreach (FirmwareUpdateableDeviceViewModel item in this.Devices.ToList())
            {
                var done = new TaskCompletionSource<bool>();
                // Every status is written to the row, but only a final one completes done, so
                // progress and intermediate steps keep Run waiting.
                Action<DeviceUpdateStatus> status = s =>
                {
                    item.UpdateStatus = s;
                    if (FinalStatuses.Contains(s))
                    {
                        done.TrySetResult(true);
                    }
                };
                // Once Cancel has run, every remaining row is marked Cancelled without being
                // tried.
                if (this.cancellation.IsCancellationRequested)
                {
                    status(DeviceUpdateStatus.Cancelled);
                    continue;
                }

                if (!IsVersionSupported(item.Device))
                {
                    // BootloaderInvalid is not a final status; continue skips the wait on done, so
                    // the loop still moves on.
                    status(DeviceUpdateStatus.BootloaderInvalid);
                    continue;
                }

                this.current = CreateStrategy(this.pool, item.Device, status, p => item.Progress = p, this.cancellation.Token);
                if (this.current == null)
                {
                    status(DeviceUpdateStatus.Skipped);
                    continue;
                }

                // If the strategy reports a replacement device, the row switches to it when it is
                // IFirmwareUpdateable and keeps the old device otherwise.
                this.current.FirmwareUpdateCompleted += (sender, device) => item.Device = device as IFirmwareUpdateable ?? item.Device;
                await this.current.Update(path);
                if (item.UpdateStatus == DeviceUpdateStatus.NotStarted)
                {
                    // The strategy found nothing to flash, e.g. a file that is gone.
                    status(DeviceUpdateStatus.UpdateFailed);
                }

                // Update may return before the device reaches a final status, and this wait holds
                // the next device back until it does.
                await done.Task;
            }

            // After the last device, Skip does nothing and Cancel only sets the token.
            this.current = null;
        }

        /// <summary>
        /// Firmware older than the kind's minimum cannot be updated from here.
        /// </summary>
        private static bool IsVersionSupported(IFirmwareUpdateable device)
        {
            // A null or unparseable version passes. Otherwise, against a minimum of 3.0, "3.1.0"
            // passes and "2.9" fails, and the row is then marked BootloaderInvalid.
            return !Version.TryParse(device.FirmwareVersion, out Version version) || version >= FirmwareUpdateMinimumVersionSupport.GetMinimumVersion(device);
        }

        private void Cancel()
        {
            // The token is set first so Run marks every later row Cancelled, and the running
            // strategy is then told to stop as well.
            this.cancellation.Cancel();
            this.current?.Cancel();
        }
    }
}
