/*
 * Caches HID-backed device and bootloader objects keyed by device path. EnumerateDevices
 * reconciles the cache with the HID bus on each call: new paths are created through the factory,
 * and paths that are gone are disposed and dropped. Bootloaders are only listed there; they are
 * created and cached when first opened. IgnoreWithTimeout hides one path from enumeration and
 * creation for two minutes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.DevicesSharing;
using CyvaVan.Common.Shared.Communication;
using HidSharp;

namespace CyvaVan.Module.ProDevices.Common
{
  internal abstract class ProDevicesProvider<TDevice, TBootloader> : IProDevicesProvider<TDevice, TBootloader>, IProDevicesProviderBase where TDevice : IProDevice where TBootloader : IProBootloader
  {
    #region Private fields

    /// <summary>
    /// Minutes an ignored path stays hidden.
    /// </summary>
    private const int IgnoreTimeoutMins = 2;

    private readonly IProDeviceFactory<TDevice, TBootloader> factory;
    private readonly IInitialDevicesSettingsMonitor initialDeviceMonitor;
    /// <summary>
    /// Keyed by HID device path, not serial.
    /// </summary>
    private readonly Dictionary<string, TDevice> devices = new Dictionary<string, TDevice>();
    private readonly Dictionary<string, TBootloader> bootloaders = new Dictionary<string, TBootloader>();
    /// <summary>
    /// Static, so one loader is shared by every provider instance.
    /// </summary>
    private static readonly HidDeviceLoader loader = new HidDeviceLoader();
    /// <summary>
    /// Holds only one ignored path; a new call replaces the previous one.
    /// </summary>
    private UpdateIgnoreTimeout updateIgnoreTimeout;

    #endregion

    #region Protection

    protected abstract int DevicePid { get; }
    protected abstract int BootloaderPid { get; }

    #endregion

    #region Class UpdateIgnoreTimeout

    private class UpdateIgnoreTimeout
    {
      public UpdateIgnoreTimeout(string devicePath)
      {
        DevicePath = devicePath;
        Timeout = DateTime.Now.AddMinutes(IgnoreTimeoutMins);
      }

      public string DevicePath { get; private set; }
      public DateTime Timeout { get; private set; }

      /// <summary>
      /// True for any other path, or once the deadline passes. For example, a path ignored at
      /// minute 0 is usable again after minute 2.
      /// </summary>
      public bool CanBeUsed(string devicePath)
      {
        return DevicePath != devicePath || Timeout < DateTime.Now;
      }
    }

    #endregion

    protected ProDevicesProvider(IProDeviceFactory<TDevice, TBootloader> factory, IInitialDevicesSettingsMonitor initialDeviceMonitor)
    {
      this.factory = factory;
      this.initialDeviceMonitor = initialDeviceMonitor;
    }

    #region IDevicesProvider API

    /// <summary>
    /// 0x1b1c parses to 6940; it is used for both devices and bootloaders.
    /// </summary>
    protected int Vid { get { return int.Parse("1b1c", System.Globalization.NumberStyles.AllowHexSpecifier); } }

    /// <summary>
    /// The filter drops the ignored path, so a cached device on that path is disposed by the
    /// removal step below. If sharing disallows the PID, the result is empty and every cached
    /// device is removed.
    /// </summary>
    private void UpdateDevices()
    {
      //Enumerate Devices
      var allDevices = loader.GetDevices(Vid, DevicePid).Where(d => DevicesSharingService.Instance.IsAllowedToEnumerate(DevicePid.ToString("x4")) && (updateIgnoreTimeout == null || updateIgnoreTimeout.CanBeUsed(d.DevicePath))).ToList();
      // Computed before any insertion, and materialised with ToList so later dictionary changes do
      // not alter it.
      var initDevices = allDevices.Where(ad => !devices.ContainsKey(ad.DevicePath)).ToList();
      var removeDevices = devices.Where(d => !allDevices.Any(ad => ad.DevicePath == d.Key)).ToList();

      //Update ListOfDevices
      foreach (var device in initDevices)
        InitDevice(device);

      foreach (var device in removeDevices)
      {
        // Disposed before removal so the handle is released while the object is still reachable.
        devices[device.Key].Dispose();
        devices.Remove(device.Key);
      }
    }

    private void InitDevice(HidDevice device)
    {
      if (!devices.ContainsKey(device.DevicePath))
      {
        if (updateIgnoreTimeout == null || updateIgnoreTimeout.CanBeUsed(device.DevicePath))
        {
          var pdevice = factory.CreateDevice(this, device);
          // A null from the factory is not cached, so creation is retried on the next refresh.
          if (pdevice != null)
            devices.Add(device.DevicePath, pdevice);
        }
      }
    }

    public IEnumerable<TDevice> EnumerateDevices()
    {
      UpdateDevices();
      // Returns a copy, so callers may iterate while later refreshes change the dictionary.
      return devices.Values.ToList();
    }

    public IEnumerable<HidDevice> EnumerateBootloaders()
    {
      // Not cached; returns raw HID entries under the same sharing and ignore filters.
      return loader.GetDevices(Vid, BootloaderPid).Where(d => DevicesSharingService.Instance.IsAllowedToEnumerate(BootloaderPid.ToString("x4")) && (updateIgnoreTimeout == null || updateIgnoreTimeout.CanBeUsed(d.DevicePath))).ToList();
    }

    /// <summary>
    /// Does not refresh; returns default(TDevice) when no cached device has that serial, and the
    /// first match when several do.
    /// </summary>
    public TDevice GetDevice(string serial)
    {
      return devices.FirstOrDefault(d => d.Value.Serial == serial).Value;
    }

    /// <summary>
    /// Creates and caches a bootloader on first open. A cached one is returned even if its path is
    /// ignored later. When none can be made, the guard wraps default(TBootloader).
    /// </summary>
    public ProBootloaderGuardWrapper<TBootloader> OpenBootloaderDevice(HidDevice device)
    {
      var result = new ProBootloaderGuardWrapper<TBootloader>();

      if (!bootloaders.ContainsKey(device.DevicePath))
      {
        if (updateIgnoreTimeout == null || updateIgnoreTimeout.CanBeUsed(device.DevicePath))
        {
          var bootloader = factory.CreateBootloader(this, device);
          if (bootloader != null)
          {
            bootloaders.Add(device.DevicePath, bootloader);
            return result.Init(bootloaders[device.DevicePath]);
          }
        }
      }

      if (bootloaders.ContainsKey(device.DevicePath))
        return result.Init(bootloaders[device.DevicePath]);

      return result.Init(default(TBootloader));
    }

    /// <summary>
    /// Checks devices first, then bootloaders. Each is removed before disposal. The initial
    /// settings are cleared even when the path was not cached.
    /// </summary>
    public void RemoveFromCache(string devicePath, DeviceInstance deviceInstance)
    {
      if (devices.ContainsKey(devicePath))
      {
        var device = devices[devicePath];
        devices.Remove(devicePath);
        device.Dispose();
      }
      else if (bootloaders.ContainsKey(devicePath))
      {
        var bootloader = bootloaders[devicePath];
        bootloaders.Remove(devicePath);
        bootloader.Dispose();
      }

      if (initialDeviceMonitor != null)
        initialDeviceMonitor.RemoveInitialSettings(deviceInstance);
    }

    /// <summary>
    /// Starts the two-minute window now, for this path only.
    /// </summary>
    public void IgnoreWithTimeout(string devicePath)
    {
      updateIgnoreTimeout = new UpdateIgnoreTimeout(devicePath);
    }

    #endregion
  }
}
