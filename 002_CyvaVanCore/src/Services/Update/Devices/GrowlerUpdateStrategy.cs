/*
 * Runs one firmware update of a GrowlerViewModel. It downloads the image, bans the device from the
 * pool, attaches to the device's progress, loaded and error events, and starts the bootloader
 * transfer. Every status goes through OnStatusChanged, which stores it in deviceStatus and reports
 * it to the callback. On waiting or final failure states, it also clears the ban list and starts
 * watching the pool for added devices. When a Growler is added while the status is still
 * WaitingForDevice, the update is reported as Completed.
 */
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.Coolit;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace CyvaVan.Core.Services.Update.Devices
{
  public class GrowlerUpdateStrategy : DeviceUpdateStrategyBase
  {
    private readonly GrowlerViewModel device;
    private string fileLocation;
    private DeviceUpdateStatus deviceStatus;

    public GrowlerUpdateStrategy(DeviceViewModelsPool devicesPool, GrowlerViewModel device, Action<DeviceUpdateStatus> deviceUpdateStatusCallback, Action<int> progressCallback, CancellationToken cancellationToken) : base(devicesPool, deviceUpdateStatusCallback, progressCallback, cancellationToken)
    {
      this.device = device;
    }

    public async override Task Update()
    {
      // DownloadFirmware reports its own Cancelled or DownloadFailed status and returns false, so
      // a false result ends Update with nothing more to do.
      Task<bool> downloadTask = this.DownloadFirmware();
      try
      {
        if (await downloadTask)
        {
          this.CancellationToken.ThrowIfCancellationRequested();

          this.OnStatusChanged(DeviceUpdateStatus.BootingDevice);
          this.CancellationToken.ThrowIfCancellationRequested();

          // The ban lasts until WaitForDevice calls ClearBanList after loading finishes or fails.
          this.DevicesPool.BanDevice(this.device);

          // Handlers are attached before StartFirmwareUpdate so progress sent after the bootloader
          // command reaches them. UnsubscribeFromDevice detaches all three on loaded or error.
          this.device.FirmwareLoaded += FirmwareLoaded;
          this.device.FirmwareUpdateError += FirmwareUpdateError;
          this.device.FirmwareProcess += FirmwareProcess;
          this.device.StartFirmwareUpdate(fileLocation);          
        }
      }
      catch (OperationCanceledException)
      {
        this.OnStatusChanged(DeviceUpdateStatus.Cancelled);
      }
      catch (Exception)
      {
        // Any other exception, including one from StartFirmwareUpdate, is reported as BootFailed.
        this.OnStatusChanged(DeviceUpdateStatus.BootFailed);
      } 
    }

    public override void Skip() {     
      this.OnStatusChanged(DeviceUpdateStatus.Skipped);      
    }

    public override void Cancel() {     
      this.OnStatusChanged(DeviceUpdateStatus.Cancelled);      
    }

    protected void OnStatusChanged(DeviceUpdateStatus status)
    {
      this.deviceStatus = status;
      this.DeviceUpdateStatusCallback(status);
      // WaitingForDevice means the firmware is loaded and the reconnected device is awaited. The
      // failure states also lift the ban so the device can return to the pool.
      if (status == DeviceUpdateStatus.WaitingForDevice || 
        status == DeviceUpdateStatus.UpdateFailed ||
        status == DeviceUpdateStatus.Cancelled ||
        status == DeviceUpdateStatus.DownloadFailed ||
        status == DeviceUpdateStatus.BootFailed)
      {
        this.WaitForDevice();
      }
    }

    protected void WaitForDevice() {
      this.DevicesPool.ClearBanList();
      this.DevicesPool.Devices.CollectionChanged += this.DevicesCollectionChanged_WaitingDevice;
    }

    protected async Task<bool> DownloadFirmware()
    {
      this.OnStatusChanged(DeviceUpdateStatus.Downloading);
      try
      {
        this.CancellationToken.ThrowIfCancellationRequested();
        fileLocation = await FirmwareUpdateDownloader.LoadFirmware(device, CancellationToken);
        this.OnStatusChanged(DeviceUpdateStatus.DownloadCompleted);
      }
      catch (OperationCanceledException)
      {
        this.OnStatusChanged(DeviceUpdateStatus.Cancelled);
        return false;
      }
      catch (Exception)
      {
        this.OnStatusChanged(DeviceUpdateStatus.DownloadFailed);       
        return false;
      }
      return true;
    }

    /// <summary>
    /// Detaches on the first added Growler. Completed is reported only if the status is still
    /// WaitingForDevice; after a failure, the handler just stops listening.
    /// </summary>
    private void DevicesCollectionChanged_WaitingDevice(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (e.Action == NotifyCollectionChangedAction.Add)
      {
        GrowlerViewModel addedDevice = e.NewItems.OfType<GrowlerViewModel>().FirstOrDefault();
        if (addedDevice != null)
        {
          DevicesPool.Devices.CollectionChanged -= this.DevicesCollectionChanged_WaitingDevice;
          if (deviceStatus == DeviceUpdateStatus.WaitingForDevice)
          {
            this.OnStatusChanged(DeviceUpdateStatus.Completed);
          }
        }
      }
    }

    private void FirmwareLoaded(object sender, EventArgs e)
    {
      this.UnsubscribeFromDevice();
      // A failure recorded earlier wins, so a late loaded notice cannot turn a failed or cancelled
      // update into WaitingForDevice.
      if (deviceStatus != DeviceUpdateStatus.UpdateFailed &&
        deviceStatus != DeviceUpdateStatus.Cancelled &&
        deviceStatus != DeviceUpdateStatus.DownloadFailed &&
        deviceStatus != DeviceUpdateStatus.BootFailed)
      {
        this.OnStatusChanged(DeviceUpdateStatus.WaitingForDevice);
      }
    }

    protected void UnsubscribeFromDevice()
    {
      this.device.FirmwareLoaded -= FirmwareLoaded;
      this.device.FirmwareUpdateError -= FirmwareUpdateError;
      this.device.FirmwareProcess -= FirmwareProcess;
    }

    private void FirmwareUpdateError(object sender, EventArgs e)
    {
      this.UnsubscribeFromDevice();
      this.OnStatusChanged(DeviceUpdateStatus.UpdateFailed);
    }

    /// <summary>
    /// The device's progress value is passed on unchanged; the device reports 100 when loading is
    /// finished.
    /// </summary>
    protected void FirmwareProcess(object sender, int e)
    {
      this.ProgressCallback(e);
    }
  }
}
