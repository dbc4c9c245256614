/*
 * Updates an Antigua device that is already in bootloader mode, so the base class skips the reboot
 * step and starts flashing straight away.
 */
using System;
using System.Threading;
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.BarbudaAntigua.Antigua;

namespace CyvaVan.Core.Services.Update.Devices
{
  public sealed class AntiguaBootloaderUpdateStrategy : BarbudaAntiguaUpdateStrategyBase<AntiguaLedDeviceViewModel, AntiguaBootloaderDeviceViewModel>
  {
    /// <summary>
    /// The running device is passed as null, so DownloadFirmware in the base class reads the
    /// instance key from the bootloader view model.
    /// </summary>
    public AntiguaBootloaderUpdateStrategy(DeviceViewModelsPool devicesPool, IFirmwareUpdateable device, Action<DeviceUpdateStatus> deviceUpdateStatusCallback,
                                           Action<int> progressCallback, CancellationToken cancellationToken)
      : base(devicesPool, null, device as AntiguaBootloaderDeviceViewModel, deviceUpdateStatusCallback, progressCallback, cancellationToken)
    {
    }
  }
}
