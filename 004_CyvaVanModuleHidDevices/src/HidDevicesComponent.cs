using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Module.HidDevices
{
    /// <summary>
    /// Serves every HID device family in turn. One failing family does not stop the others when
    /// the devices are read; their errors are thrown together afterwards.
    /// </summary>
    public class HidDevicesComponent : IHidDeviceComponent
    {
        private readonly List<IHidDevicesFamily> families;

        /// <summary>
        /// No real family of this module's own: the Barbuda units are read by the pro devices'
        /// component, which the service routes their requests to.
        /// </summary>
        public HidDevicesComponent()
        {
            this.families = new List<IHidDevicesFamily>();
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
