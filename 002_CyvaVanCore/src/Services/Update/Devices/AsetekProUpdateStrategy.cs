/*
 * Updates a ValvoNiaProViewModel's firmware in two phases. Update gets a firmware file, either the
 * given path or a download, bans the device in the pool and asks it to enter bootloader mode. When
 * the device raises BootloaderMode, Device_BootloaderMode runs AsetekProFirmwareUpdateProcess on
 * the file. OnStatusChanged forwards every status and lifts the ban on any ending status. On
 * WaitingForDevice it also watches the pool for the re-enumerated device and reports Completed
 * once that device's FirmwareVersion property changes. Cancel and the running update process share
 * cancelEvent.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using CyvaVan.Core.ViewModels;
using FirmwareUpdateLib.Asetek;

namespace CyvaVan.Core.Services.Update.Devices
{
  public class AsetekProUpdateStrategy : DeviceUpdateStrategyBase
  {
    /// <summary>
    /// Null when the device passed in is not a ValvoNiaProViewModel.
    /// </summary>
    private readonly ValvoNiaProViewModel device;
    /// <summary>
    /// Written by Update or DownloadFirmware and read later by Device_BootloaderMode when the
    /// flashing starts.
    /// </summary>
    private string fileLocation;
    /// <summary>
    /// Handed to AsetekProFirmwareUpdateProcess. Cancel sets it, and Update resets it before each
    /// run.
    /// </summary>
    private ManualResetEvent cancelEvent;

    public AsetekProUpdateStrategy(DeviceViewModelsPool devicesPool, IFirmwareUpdateable device, Action<DeviceUpdateStatus> deviceUpdateStatusCallback,
                                   Action<int> progressCallback, CancellationToken cancellationToken)
      : base(devicesPool, deviceUpdateStatusCallback, progressCallback, cancellationToken)
    {
      this.device    = device as ValvoNiaProViewModel;
      cancelEvent = new ManualResetEvent(false);
    }

    public override async Task Update(string path)
    {
      try
      {
        bool isValid = false;
        // An explicit path is used where it lies, with no copy. Its only check is that the file
        // exists.
        if (path != null)
        {
          isValid        = File.Exists(path);
          fileLocation = path;
        }
        else
        {
          // DownloadFirmware reports its own Cancelled or DownloadFailed status, so a false result
          // here only stops the update.
          isValid = await DownloadFirmware();
        }

        if (isValid)
        {
          CancellationToken.ThrowIfCancellationRequested();
          OnStatusChanged(DeviceUpdateStatus.BootingDevice);

          CancellationToken.ThrowIfCancellationRequested();
          // Clears any signal left by an earlier Cancel, which would otherwise abort this run at
          // once.
          cancelEvent.Reset();
          // The handler is attached before StartFirmwareUpdate, so an event raised during that
          // call is still handled.
          device.BootloaderMode += Device_BootloaderMode;
          DevicesPool.BanDevice(device);
          device.StartFirmwareUpdate();
        }
      }
      catch (OperationCanceledException)
      {
        OnStatusChanged(DeviceUpdateStatus.Cancelled);
      }
      catch (Exception)
      {
        OnStatusChanged(DeviceUpdateStatus.BootFailed);
      }
    }

    private void Device_BootloaderMode(object sender, bool e)
    {
      // Detached first, so each Update call flashes at most once.
      device.BootloaderMode -= Device_BootloaderMode;

      // False means the device did not reach bootloader mode, which is reported as UpdateFailed.
      if (e)
      {
        OnStatusChanged(DeviceUpdateStatus.Updating);

        var update = new AsetekProFirmwareUpdateProcess(fileLocation, cancelEvent);
        try
        {
          // The call blocks on this event thread, and progress is reported only once, as 100,
          // after it returns.
          update.UpdateFirmware();
          ProgressCallback(100);
          OnStatusChanged(DeviceUpdateStatus.WaitingForDevice);
        }
        catch (AsetekUpdateException asetekEx)
        {
          // A cancel signalled through cancelEvent comes back as this exception type and is
          // reported as Cancelled, not as a failure.
          if (asetekEx.ExceptionType == AsetekExceptionType.Canceled)
          {
            OnStatusChanged(DeviceUpdateStatus.Cancelled);
          }
          else
          {
            OnStatusChanged(DeviceUpdateStatus.UpdateFailed);
          }
        }
        catch(Exception)
        {
          OnStatusChanged(DeviceUpdateStatus.UpdateFailed);
        }
      }
      else
      {
        OnStatusChanged(DeviceUpdateStatus.UpdateFailed);
      }
    }

    public override void Skip()
    {
      OnStatusChanged(DeviceUpdateStatus.Skipped);
    }

    public override void Cancel()
    {
      // The event is set before the status is reported, so a running update process can notice the
      // cancel.
      cancelEvent.Set();
      OnStatusChanged(DeviceUpdateStatus.Cancelled);
    }

    private void OnStatusChanged(DeviceUpdateStatus status)
    {
      DeviceUpdateStatusCallback(status);

      // These statuses end the phase in which the device is banned. Completed, Skipped,
      // Downloading and similar statuses leave the ban in place.
      if (status == DeviceUpdateStatus.WaitingForDevice ||
          status == DeviceUpdateStatus.UpdateFailed ||
          status == DeviceUpdateStatus.Cancelled ||
          status == DeviceUpdateStatus.DownloadFailed ||
          status == DeviceUpdateStatus.BootFailed)
      {
        DevicesPool.RemoveFromBanDevice(device);

        if (status == DeviceUpdateStatus.WaitingForDevice)
        {
          DevicesPool.Devices.CollectionChanged += DevicesCollectionChanged_WaitingDevice;
        }
      }
    }

    /// <summary>
    /// Reports Downloading, then fetches the firmware for the device's DeviceTypeInfo. Returns true
    /// only when LoadFirmware completes without throwing.
    /// </summary>
    private async Task<bool> DownloadFirmware()
    {
      OnStatusChanged(DeviceUpdateStatus.Downloading);

      try
      {
        CancellationToken.ThrowIfCancellationRequested();

        var instanceKey = device.InstanceKey;
        fileLocation    = await FirmwareUpdateDownloader.LoadFirmware(instanceKey.DeviceTypeInfo, CancellationToken);

        OnStatusChanged(DeviceUpdateStatus.DownloadCompleted);
      }
      catch (OperationCanceledException)
      {
        OnStatusChanged(DeviceUpdateStatus.Cancelled);
        return false;
      }
      catch (Exception)
      {
        OnStatusChanged(DeviceUpdateStatus.DownloadFailed);
        return false;
      }

      return true;
    }

    private void DevicesCollectionChanged_WaitingDevice(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (e.Action == NotifyCollectionChangedAction.Add)
      {
        // Only the first ValvoNiaProViewModel among the added items counts. Other additions leave
        // the handler attached.
        var newDevice = e.NewItems.OfType<ValvoNiaProViewModel>().FirstOrDefault();
        if (newDevice != null)
        {
          OnFirmwareUpdateCompleted(newDevice);
          DevicesPool.ClearBanList();
          DevicesPool.Devices.CollectionChanged -= DevicesCollectionChanged_WaitingDevice;
          // Take(1) makes Completed fire once, on the first FirmwareVersion change of the new view
          // model.
          newDevice.OnPropertyChanged.Where(s => s == "FirmwareVersion").Take(1).Subscribe(s =>
          {
            OnStatusChanged(DeviceUpdateStatus.Completed);
          });
        }
      }
    }

    protected IFirmwareUpdateable Device =>
        device;

    protected string FileLocation => 
        fileLocation;
  }
}
