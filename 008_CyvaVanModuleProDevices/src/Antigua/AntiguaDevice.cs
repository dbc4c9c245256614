/*
 * Wraps one Antigua HID device as a ProDevice. The constructor wires the HID handle through a
 * communication handler into a data processor. It then builds the instance key from the device
 * definition and serial, and reads the protocol. GetDeviceData streams version, protocol and
 * per-strip colour readings, all stamped with that key.
 */
using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Antigua;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.ProDevices;
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using CyvaVan.Common.Shared;
using CyvaVan.Common.Shared.DataSerialization.ProDevices;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Module.ProDevices.Common;

namespace CyvaVan.Module.ProDevices.Antigua
{
  internal class AntiguaDevice : ProDevice, IAntiguaDevice
  {
    internal AntiguaDevice(HidSharp.HidDevice hidDevice, IProDevicesProviderBase provider, IProDeviceCommunicationProvider communicator)
      : base(provider, new AntiguaDataProcessor(new ProDeviceHidCommunicationHandler(hidDevice)), communicator)
    {
      // Serial is read here, so it must already be set once the base constructor has run.
      LedInstanceKey = new DeviceInstance(AntiguaDeviceDefinition.DistinguishInfo, Serial);
      ledDataFactory = new DeviceCommunicationDataFactory(LedInstanceKey, ProDevicePathTokenParser.Instance);

      // Runs after the key exists, because the protocol read takes the key's type info.
      ReadProtocol(LedInstanceKey.DeviceTypeInfo);
    }

    /// <summary>
    /// Iterator method, so nothing is read until the caller enumerates the results.
    /// </summary>
    protected override IEnumerable<DeviceCommunicationData> GetDeviceData(IGroupsService groupsService)
    {
      yield return ledDataFactory.CreateData(FirmwareVersion, ProDeviceSensorType.FirmwareVersion);
      yield return ledDataFactory.CreateData(BootloaderVersion, ProDeviceSensorType.BootLoaderVersion);
      yield return ledDataFactory.CreateData((byte)protocol, ProDeviceSensorType.ConnectedDeviceProtocol);
      // Walks every strip index value and emits one AllLedsCustomSetting entry per colour
      // container, tagged with its strip and group index.
      foreach (var stripIndex in EnumsUtil.GetAllValuesEnum<ProDeviceLedStripIndexType>())
        foreach (var item in GetColorContainerData(groupsService, stripIndex))
          yield return ledDataFactory.CreateData(item.RgbColor.ToByteArray(), ProDeviceSensorType.AllLedsCustomSetting, item.LedStripIndex, item.LedGroupIndex);
    }
  }
}
