/*
 * Updates a Barbuda device that is already in bootloader mode. The running device is null, so
 * Update flashes straight away, and DownloadFirmware takes the instance key from the
 * BarbudaBootloaderDeviceViewModel.
 */
using System;
using System.Threading;
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.BarbudaAntigua.Barbuda;

namespace CyvaVan.Core.Services.Update.Devices
{
  public sealed class BarbudaBootloaderUpdateStrategy : BarbudaAntiguaUpdateStrategyBase<BarbudaDeviceViewModel, BarbudaBootloaderDeviceViewModel>
  {
    /// <summary>
    /// If the device is not a BarbudaBootloaderDeviceViewModel, the as cast yields null and the
    /// base class treats the bootloader as absent.
    /// </summary>
    public BarbudaBootloaderUpdateStrategy(DeviceViewModelsPool devicesPool, IFirmwareUpdateable device, Action<DeviceUpdateStatus> deviceUpdateStatusCallback,
                                           Action<int> progressCallback, CancellationToken cancellationToken)
      : base(devicesPool, null, device as BarbudaBootloaderDeviceViewModel, deviceUpdateStatusCallback, progressCallback, cancellationToken)
    {
    }
  }
}
