using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.Dram;
using CyvaVan.Common.Shared;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Dram;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Module.Dram.Mocks
{
    public class DramComponentMock : IDramComponent, IDeviceComponent, IControlLedComponent, IDeviceControl, IGroupsControlled, IDisposable
    {
        private const int NUMBER_OF_SPD_MODULES = 2;

        public bool Enabled { get; set; }

        public async Task Accept(ISensorVisitor visitor)
        {
            if (Enabled)
            {
                foreach (DramLedDeviceMock ledDevice in GetLedDevices())
                {
                    // Devices are awaited one after another, so visitor calls arrive in list
                    // order.
                    await ledDevice.Accept(visitor);
                }
                foreach (DramDeviceMock device in GetDevices())
                {
                    await device.Accept(visitor);
                }
            }
        }

        private IEnumerable<DramLedDeviceMock> GetLedDevices()
        {
            List<DramLedDeviceMock> list = new List<DramLedDeviceMock>();
            for (int i = 0; i < 2; i++)
            {
                // Index and slot are both i, giving part numbers ending in -0 and -1 and slots 0
                // and 1.
                list.Add(new DramLedDeviceMock(i, i));
            }
            return list;
        }

        private IEnumerable<DramDeviceMock> GetDevices()
        {
            List<DramDeviceMock> list = new List<DramDeviceMock>();
            for (int i = 0; i < 2; i++)
            {
                list.Add(new DramDeviceMock(i, i));
            }
            return list;
        }

        public void Dispose()
        {
        }

        public Task ProcessControlData(DeviceCommunicationData data)
        {
            DramPathTokenParser instance = DramPathTokenParser.Instance;
            DramControllerType enumValue = ((BaseDevicePathTokenParser)instance).GetEnumValue<DramControllerType>(data.DevicePathToken);
            if (enumValue == DramControllerType.DDR4)
            {
                // Matching compares the part number with DeviceInfo.SerialNumber, so a request
                // must carry a value such as CMU04MG7053D-1 to reach a mock.
                foreach (DramLedDeviceMock item in from d in GetLedDevices()
                                                   where d.PartNumber == data.DeviceInfo.SerialNumber
                                                   select d)
                {
                    // Byte 0 is read as the mode and byte 1 as the brightness, so Data needs at
                    // least two bytes.
                    item.SetLed(data.Data[1], (DramLedMode)data.Data[0]);
                }
            }
            return CompletedTask.Empty;
        }

        public Task SetAllLeds(IReadableSettings settings, RgbColor color)
        {
            return CompletedTask.Empty;
        }

        public void RegisterGroups(IGroupsService groups)
        {
        }
    }
}
