/*
 * Maps a firmware-updateable device to the lowest firmware version it accepts: 1.0.7 for a
 * GrowlerViewModel, and an empty Version (0.0) for any other device.
 */
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.Coolit;
using System;

namespace CyvaVan.Core.Services.Update.Devices
{
  public static class FirmwareUpdateMinimumVersionSupport
  {
    public static Version GetMinimumVersion(IFirmwareUpdateable device) 
    {
      if (device is GrowlerViewModel)
      {
        return new Version(1, 0, 7);
      }
      return new Version();
    }
  }
}
