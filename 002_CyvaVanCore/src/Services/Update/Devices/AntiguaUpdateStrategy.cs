/*
 * Updates an Antigua LED device that is running normal firmware. The base class gets it as the
 * running device and no bootloader, so Update reboots it with StartFirmwareUpdate and then waits
 * for an AntiguaBootloaderDeviceViewModel to join the pool.
 */
using System;
using System.Threading;
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.BarbudaAntigua.Antigua;

namespace CyvaVan.Core.Services.Update.Devices
{
  public sealed class AntiguaUpdateStrategy : BarbudaAntiguaUpdateStrategyBase<AntiguaLedDeviceViewModel, AntiguaBootloaderDeviceViewModel>
  {
    public AntiguaUpdateStrategy(DeviceViewModelsPool devicesPool, IFirmwareUpdateable device, Action<DeviceUpdateStatus> deviceUpdateStatusCallback,
                                 Action<int> progressCallback, CancellationToken cancellationToken)
      : base(devicesPool, device as AntiguaLedDeviceViewModel, null, deviceUpdateStatusCallback, progressCallback, cancellationToken)
    {
    }
  }
}
