/*
 * Gives the generic provider the Antigua product ids, so normal and bootloader-mode devices are
 * enumerated separately.
 */
using System.Globalization;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Module.ProDevices.Common;

namespace CyvaVan.Module.ProDevices.Antigua
{
  internal class AntiguaDevicesProvider : ProDevicesProvider<IAntiguaDevice, IAntiguaBootloader>
  {
    public AntiguaDevicesProvider(IProDeviceFactory<IAntiguaDevice, IAntiguaBootloader> factory, IInitialDevicesSettingsMonitor initialDeviceMonitor)
      : base(factory, initialDeviceMonitor)
    {
    }

    /// <summary>
    /// Hex text parsed each call: 0x0c0c is 3084; one above DevicePid.
    /// </summary>
    protected override int BootloaderPid { get { return int.Parse("0c0c", NumberStyles.AllowHexSpecifier); } }
    /// <summary>
    /// 0x0c0b parses to 3083.
    /// </summary>
    protected override int DevicePid { get { return int.Parse("0c0b", NumberStyles.AllowHexSpecifier); } }
  }
}
