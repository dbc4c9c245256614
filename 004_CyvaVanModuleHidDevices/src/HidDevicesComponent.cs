using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Module.HidDevices.Antigua.Core;
using CyvaVan.Module.HidDevices.Antigua.Device;
using CyvaVan.Module.HidDevices.Barbuda.Core;
using CyvaVan.Module.HidDevices.Barbuda.Device;
using HumanInterfaceDevice;

namespace CyvaVan.Module.HidDevices
{
    /// <summary>
    /// Serves every HID device family in turn. One failing family does not stop the others when
    /// the devices are read; their errors are thrown together afterwards.
    /// </summary>
    public class HidDevicesComponent : IHidDeviceComponent
    {
        private readonly List<IHidDevicesFamily> families;

        public HidDevicesComponent()
        {
            var cache = new HidDevicesCache(new HidDeviceManager());
            this.families = new List<IHidDevicesFamily>
            {
                new BarbudaDeviceComponent(new BarbudaDevicesEnumerator(cache)),
                new AntiguaDeviceComponent(new AntiguaDevicesEnumerator(cache)),
            };
        }

        internal HidDevicesComponent(params IHidDevicesFamily[] families)
        {
            this.families = families.ToList();
        }

        public async Task Accept(ISensorVisitor visitor)
        {
            var exceptions = new List<Exception>();
            foreach (var family in this.families)
            {
                try
                {
                    await family.Accept(visitor);
                }
                catch (Exception exception)
                {
                    exceptions.Add(exception);
                }
            }

            if (exceptions.Count > 0)
            {
                throw new AggregateException(exceptions);
            }
        }

        public Task ProcessControlData(DeviceCommunicationData data)
        {
            this.families.ForEach(f => f.ProcessControlData(data));
            return CompletedTask.Empty;
        }

        public Task SetAllFans100Percents()
        {
            this.families.ForEach(f => f.SetAllFans100Percents());
            return CompletedTask.Empty;
        }

        public Task SetAllLeds(IReadableSettings settings, RgbColor color)
        {
            this.families.ForEach(f => f.SetAllLeds(settings, color));
            return CompletedTask.Empty;
        }

        public Task UpdateFirmware(DeviceCommunicationData data, ISensorVisitor progressDataVisitor)
        {
            this.families.ForEach(f => f.UpdateFirmware(data, progressDataVisitor));
            return CompletedTask.Empty;
        }

        public void RegisterGroups(IGroupsService groups)
        {
            this.families.ForEach(f => f.RegisterGroups(groups));
        }
    }
}
