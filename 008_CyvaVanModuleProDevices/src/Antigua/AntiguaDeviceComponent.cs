/*
 * Entry point for Antigua hardware. It owns a devices provider and forwards sensor visits,
 * presets, control data, external temperature and LED colour requests to the cached devices.
 * Incoming data is routed by device type and serial. Firmware updates go only to bootloader-mode
 * devices whose serial matches the request.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Antigua;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.ProDevices;
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using CyvaVan.Common.Shared;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.ProDevices;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Module.ProDevices.Common;
using HidSharp;

namespace CyvaVan.Module.ProDevices.Antigua
{
  internal class AntiguaDeviceComponent : IDeviceComponent, IPresetable
  {
    #region Private fields

    /// <summary>
    /// Single provider that caches device and bootloader objects; every method here reads devices
    /// through it.
    /// </summary>
    private readonly AntiguaDevicesProvider devicesProvider;

    #endregion

    #region Ctor

    public AntiguaDeviceComponent(IProDeviceCommunicationProvider communicator, IInitialDevicesSettingsMonitor initialDeviceMonitor)
    {
      this.devicesProvider = new AntiguaDevicesProvider(new AntiguaDeviceFactory(communicator), initialDeviceMonitor);
    }

    #endregion

    #region IDevicesComponent API

    /// <summary>
    /// Each device and bootloader is visited inside its own try block, so one failure does not stop
    /// the rest. The failures are gathered and thrown together at the end.
    /// </summary>
    public async Task Accept(ISensorVisitor visitor)
    {
      var exceptions = new List<Exception>();
      foreach (var device in devicesProvider.EnumerateDevices())
      {
        try
        {
          if (device != null)
          {
            // Uses the shared groups service, which GetDeviceData reads for colour containers.
            await device.Accept(visitor, GroupsServiceProvider.Instance.GroupsService);
            // Runs only after a successful visit; if Accept throws, the temperature update is
            // skipped for that device.
            device.UpdateExternalTemperature();
          }
        }
        catch (Exception ex)
        {
          exceptions.Add(ex);
        }
      }

      // Bootloaders are opened per pass, and the guard is disposed when each visit ends.
      foreach (var bootloaderDevice in devicesProvider.EnumerateBootloaders())
      {
        try
        {
          using (var bootloaderGuard = devicesProvider.OpenBootloaderDevice(bootloaderDevice))
          {
            if (bootloaderGuard.Bootloader != null)
              bootloaderGuard.Bootloader.Accept(visitor);
          }
        }
        catch (Exception ex)
        {
          exceptions.Add(ex);
        }
      }

      // Throws only when at least one device or bootloader failed; otherwise Accept completes
      // normally.
      if (exceptions.Count > 0)
        throw new AggregateException(exceptions);
    }

    /// <summary>
    /// Devices that do not implement IPresetable are skipped silently.
    /// </summary>
    public void SetDevicePreset()
    {
      foreach (var device in devicesProvider.EnumerateDevices())
      {
        if (device is IPresetable)
          (device as IPresetable).SetDevicePreset();
      }
    }

    #endregion

    #region IDevicesComponent impl

    /// <summary>
    /// Data for another device type is ignored. So is an unknown serial, which GetDevice does not
    /// refresh the cache to find.
    /// </summary>
    public void ProcessControlData(DeviceCommunicationData data)
    {
      var deviceInstance = data.DeviceInfo;
      if (deviceInstance.DeviceTypeInfo.Equals(AntiguaDeviceDefinition.DistinguishInfo))
      {
        var device = devicesProvider.GetDevice(data.DeviceInfo.SerialNumber);
        if (device != null)
          device.ProcessControlData(data);
      }
    }

    /// <summary>
    /// Same routing as ProcessControlData: type filter first, then serial lookup in the cached
    /// devices.
    /// </summary>
    public void ProcessExternalTemperatureData(DeviceCommunicationData data)
    {
      var deviceInstance = data.DeviceInfo;
      if (deviceInstance.DeviceTypeInfo.Equals(AntiguaDeviceDefinition.DistinguishInfo))
      {
        var device = devicesProvider.GetDevice(data.DeviceInfo.SerialNumber);
        if (device != null)
          device.ProcessExternalTemperatureData(data);
      }
    }

    public void SetAllLeds(IReadableSettings settings, RgbColor color)
    {
      foreach (var device in devicesProvider.EnumerateDevices())
      {
        if (device != null)
          device.SetAllLeds(settings, color);
      }
    }

    #endregion

    #region Firmware update

    /// <summary>
    /// Every bootloader is opened, but only the one whose serial matches the request is flashed.
    /// Exceptions here propagate directly rather than being aggregated.
    /// </summary>
    public void UpdateFirmware(DeviceCommunicationData data, ISensorVisitor progressDataVisitor)
    {
      foreach (HidDevice bootloaderDevice in devicesProvider.EnumerateBootloaders())
      {
        using (var bootloaderGuard = devicesProvider.OpenBootloaderDevice(bootloaderDevice))
        {
          if (bootloaderGuard.Bootloader == null || bootloaderGuard.Bootloader.Serial != data.DeviceInfo.SerialNumber)
            continue;

          HandleFirmwareUpdate(bootloaderGuard.Bootloader, data, progressDataVisitor);
        }
      }
    }

    private void HandleFirmwareUpdate(IAntiguaBootloader bootloader, DeviceCommunicationData data, ISensorVisitor visitor)
    {
      // Progress records are keyed with the bootloader distinguish info, not the normal device
      // info.
      var factory = new DeviceCommunicationDataFactory(new DeviceInstance(AntiguaDeviceDefinition.BootloaderDistinguishInfo, bootloader.Serial), ProDevicePathTokenParser.Instance);
      // The request payload carries the firmware path as bytes.
      var path = ByteDataDeserializer.ConvertStringFromBytes(data.Data);
      // Two callbacks turn progress values and status strings into visitor data as the update
      // runs.
      bootloader.RunFirmwareUpdate(path, p => visitor.Visit(factory.CreateData(p, ProDeviceFirmwareUpdateProgressType.Progress)), s => visitor.Visit(factory.CreateData(s, ProDeviceFirmwareUpdateProgressType.Message)));
    }

    #endregion
  }
}
