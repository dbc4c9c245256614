/*
 * Shared flow for Barbuda and Antigua firmware updates, with a running device type and a
 * bootloader device type. Update gets the file, either by copying the given one into the firmware
 * folder or by downloading it. If no bootloader view model was supplied, Update bans the running
 * device, reboots it and waits for a TBootloader to be added to the pool. Once a bootloader is
 * known, OnBootloaderAppeared makes it flash the file and relays its progress. The bootloader's
 * loaded or error events drive OnStatusChanged. On WaitingForDevice, OnStatusChanged bans the
 * bootloader and waits for a TDevice to reappear, then reports Completed when that device sets its
 * version.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Core.ViewModels;

namespace CyvaVan.Core.Services.Update.Devices
{
  public abstract class BarbudaAntiguaUpdateStrategyBase<TDevice, TBootloader> : DeviceUpdateStrategyBase
    where TDevice : DeviceViewModelBase, IFirmwareUpdateable, IDeviceFirmwareStart
    where TBootloader : DeviceViewModelBase, IBootloaderFirmwareLoad
  {
    private readonly TDevice device;
    /// <summary>
    /// Either supplied by the constructor or filled in by
    /// DevicesCollectionChanged_WaitingBootloader when the rebooted device shows up.
    /// </summary>
    private TBootloader    bootloaderDevice;
    private string         fileLocation;

    protected BarbudaAntiguaUpdateStrategyBase(DeviceViewModelsPool devicesPool, TDevice device, TBootloader bootloader, Action<DeviceUpdateStatus> deviceUpdateStatusCallback,
                                               Action<int> progressCallback, CancellationToken cancellationToken)
      : base(devicesPool, deviceUpdateStatusCallback, progressCallback, cancellationToken)
    {
      this.device         = device;
      this.bootloaderDevice = bootloader;
    }
    
    protected TDevice Device =>
        device;
    
    protected TBootloader BootloaderDevice =>
        bootloaderDevice;

    protected string FileLocation =>
        fileLocation;

    public override async Task Update(string path)
    {
      try
      {
        bool isValid = false;
        if (path != null)
        {
          // A missing file leaves isValid false, so nothing further happens.
          if (File.Exists(path))
          {
            isValid = MoveFirmware(path);
          }
        }
        else
        {
          isValid = await DownloadFirmware();
        }

        if (isValid)
        {
          CancellationToken.ThrowIfCancellationRequested();
          OnStatusChanged(DeviceUpdateStatus.BootingDevice);

          CancellationToken.ThrowIfCancellationRequested();

          // A null bootloader means the device is still running normal firmware and has to be
          // rebooted into the bootloader first.
          if (bootloaderDevice == null)
          {
            BanAdditionalDevices();
            DevicesPool.BanDevice(Device);
            // The pool handler is attached before StartFirmwareUpdate, so a bootloader added
            // during that call is caught.
            DevicesPool.Devices.CollectionChanged += DevicesCollectionChanged_WaitingBootloader;

            var device = Device;
            device.StartFirmwareUpdate();
          }
          else
          {
            OnBootloaderAppeared();
          }
        }
      }
      catch (OperationCanceledException)
      {
        OnStatusChanged(DeviceUpdateStatus.Cancelled);
      }
      catch (Exception)
      {
        OnStatusChanged(DeviceUpdateStatus.BootFailed);
        // Detaching a handler that was never attached does nothing, so this is harmless if the
        // failure came earlier.
        DevicesPool.Devices.CollectionChanged -= DevicesCollectionChanged_WaitingBootloader;
      }
    }

    private void DevicesCollectionChanged_WaitingDevice(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (e.Action == NotifyCollectionChangedAction.Add)
      {
        var newDevice = e.NewItems.OfType<TDevice>().FirstOrDefault();
        if (newDevice != null)
        {
          // Each step here needs a TDevice among the added items. Any other addition keeps the
          // handler waiting.
          OnFirmwareUpdateCompleted(newDevice);
          DevicesPool.ClearBanList();
          DevicesPool.Devices.CollectionChanged -= DevicesCollectionChanged_WaitingDevice;
          // Take(1) reports Completed once, on the first version the reappeared device sets.
          newDevice.OnSetVersion.Take(1).Subscribe(s => { OnStatusChanged(DeviceUpdateStatus.Completed); });
        }
      }
    }

    private void UpdateFirmware()
    {
      OnStatusChanged(DeviceUpdateStatus.Updating);
      CancellationToken.ThrowIfCancellationRequested();

      // Handlers are attached before UpdateFirmware is called, so events raised during the
      // transfer are not lost.
      bootloaderDevice.FirmwareLoaded += BootloaderFirmwareLoaded;
      bootloaderDevice.FirmwareUpdateError += BootloaderFirmwareUpdateError;
      bootloaderDevice.FirmwareProcess += BootloaderFirmwareProcess;

      bootloaderDevice.UpdateFirmware(fileLocation);
    }

    public override void Skip()
    {
      OnStatusChanged(DeviceUpdateStatus.Skipped);
    }

    public override void Cancel()
    {
      // OnStatusChanged turns Cancelled into cleanup through CleanUpBootloaderAfterUpdate.
      OnStatusChanged(DeviceUpdateStatus.Cancelled);
    }

    private void BootloaderFirmwareLoaded(object sender, EventArgs e)
    {
      // Each outcome event detaches all three handlers, so one bootloader session reports its
      // result once.
      UnsubscribeFromBootloader(sender as IBootloaderFirmwareLoad);
      OnStatusChanged(DeviceUpdateStatus.WaitingForDevice);
    }

    private void BootloaderFirmwareUpdateError(object sender, EventArgs e)
    {
      UnsubscribeFromBootloader(sender as IBootloaderFirmwareLoad);
      OnStatusChanged(DeviceUpdateStatus.UpdateFailed);
    }

    /// <summary>
    /// Called directly by Update when the bootloader was supplied, or from the pool handler after a
    /// reboot. A cancel requested before flashing is reported as Cancelled.
    /// </summary>
    protected void OnBootloaderAppeared()
    {
      try
      {
        OnStatusChanged(DeviceUpdateStatus.BootCompleted);
        CancellationToken.ThrowIfCancellationRequested();

        UpdateFirmware();
      }
      catch (OperationCanceledException)
      {
        OnStatusChanged(DeviceUpdateStatus.Cancelled);
      }
    }

    private void DevicesCollectionChanged_WaitingBootloader(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (e.Action == NotifyCollectionChangedAction.Add)
      {
        var newBootloader = e.NewItems.OfType<TBootloader>().FirstOrDefault();
        if (newBootloader != null)
        {
          // Stored before flashing, because UpdateFirmware, WaitForDevice and cleanup all read the
          // field.
          bootloaderDevice = newBootloader;
          DevicesPool.Devices.CollectionChanged -= DevicesCollectionChanged_WaitingBootloader;
          OnBootloaderAppeared();
        }
      }
    }

    protected void OnStatusChanged(DeviceUpdateStatus status)
    {
      DeviceUpdateStatusCallback(status);

      // Same set of ending statuses as the Asetek strategy: each runs cleanup, and only
      // WaitingForDevice goes on to wait for the device.
      if (status == DeviceUpdateStatus.WaitingForDevice ||
          status == DeviceUpdateStatus.UpdateFailed ||
          status == DeviceUpdateStatus.Cancelled ||
          status == DeviceUpdateStatus.DownloadFailed ||
          status == DeviceUpdateStatus.BootFailed)
      {
        // bootloaderDevice can still be null here, for example when a download fails before any
        // reboot. The default cleanup ignores the argument.
        CleanUpBootloaderAfterUpdate(bootloaderDevice);

        if (status == DeviceUpdateStatus.WaitingForDevice)
        {
          WaitForDevice();
        }
      }
    }

    protected void BootloaderFirmwareProcess(object sender, int e)
    {
      ProgressCallback(e);
    }

    protected void WaitForDevice()
    {
      // The bootloader is banned while the device restarts into its new firmware.
      // DevicesCollectionChanged_WaitingDevice clears the ban list once the device is back.
      DevicesPool.BanDevice(bootloaderDevice);
      DevicesPool.Devices.CollectionChanged += DevicesCollectionChanged_WaitingDevice;
    }

    protected async Task<bool> DownloadFirmware()
    {
      OnStatusChanged(DeviceUpdateStatus.Downloading);

      try
      {
        CancellationToken.ThrowIfCancellationRequested();

        // Device is null for strategies built around an existing bootloader, so the instance key
        // then comes from the bootloader.
        var currentDevice = Device as IFirmwareUpdateable ?? bootloaderDevice as IFirmwareUpdateable;

        var instanceKey = currentDevice.InstanceKey;
        fileLocation = await FirmwareUpdateDownloader.LoadFirmware(instanceKey.DeviceTypeInfo, CancellationToken);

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

    /// <summary>
    /// Copies the chosen file into the firmware update folder under the same file name. For
    /// example, a file named fw.bin is copied to fw.bin in that folder. When path already equals
    /// that target, the copy is skipped. Any existing file there is overwritten.
    /// </summary>
    protected bool MoveFirmware(string path)
    {
      OnStatusChanged(DeviceUpdateStatus.Downloading);

      try
      {
        CancellationToken.ThrowIfCancellationRequested();

        var fileName = Path.GetFileName(path);
        var destinationPath = UtilFunctions.GetFirmwareUpdateFolderPath();
        var destinationFile = Path.Combine(destinationPath, fileName);

        if (path != destinationFile)
        {
          if (!Directory.Exists(destinationPath))
          {
            Directory.CreateDirectory(destinationPath);
          }

          File.Copy(path, destinationFile, true);
        }

        fileLocation = destinationFile;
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


    /// <summary>
    /// Lifts the ban on the running device. Subclasses can override this to release the bootloader
    /// or other devices as well.
    /// </summary>
    protected virtual void CleanUpBootloaderAfterUpdate(TBootloader bootloader)
    {
      DevicesPool.RemoveFromBanDevice(Device);
    }

    protected void UnsubscribeFromBootloader(IBootloaderFirmwareLoad bootloaderViewModel)
    {
      bootloaderViewModel.FirmwareLoaded     -= BootloaderFirmwareLoaded;
      bootloaderViewModel.FirmwareUpdateError -= BootloaderFirmwareUpdateError;
      bootloaderViewModel.FirmwareProcess     -= BootloaderFirmwareProcess;
    }

    /// <summary>
    /// Hook for subclasses to ban more devices before the reboot. The default does nothing.
    /// </summary>
    protected virtual void BanAdditionalDevices() { }
  }
}
