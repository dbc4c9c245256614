/*
 * Keeps the attached pro coolers in the cache shared through ValvoNiaProDevice.CachedDevices and
 * routes all work to them. Accept first enumerates the attached devices and brings the cache in
 * line with them, then has each cooler report to the visitor. Control, LED and fan calls use the
 * cache only as the last poll left it. Each access locks the cache list and works on a copy, so
 * devices are called outside that lock. RegisterGroups stores its service in a process-wide
 * singleton, and the notification callback is passed to every control call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.Common.DeviceIdentity;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Module.ValvoNia.AsetekPro;
using SIUSBXpWrapper;

namespace CyvaVan.Module.ValvoNia
{
    /// <summary>
    /// The pro liquid coolers attached through the USB bridge. Each poll brings the shared device
    /// cache in line with the attached devices and then reads every cooler.
    /// </summary>
    public class ValvoNiaComponent : IValvoNiaComponent, IControlLedComponent, IControlFansComponent, IGroupsControlled, IComponentWithNotifications
    {
        /// <summary>
        /// Read once from the attributes on ValvoNiaProDevice. Each vid/pid pair is enumerated on
        /// every poll.
        /// </summary>
        private static readonly MatchDeviceAttribute[] matchedDevices = typeof(ValvoNiaProDevice)
            .GetCustomAttributes(typeof(MatchDeviceAttribute), false)
            .Cast<MatchDeviceAttribute>()
            .ToArray();

        private readonly IValvoNiaProCommunicationProvider communicator;
        /// <summary>
        /// Starts as a no-op, so control data can be handled before a callback is registered.
        /// </summary>
        private Action<string> notifyClient = message => { };

        public ValvoNiaComponent(IValvoNiaProCommunicationProvider communicator)
        {
            this.communicator = communicator;
        }

        /// <summary>
        /// Every cooler is read even when another fails; the failures come back together.
        /// </summary>
        public Task Accept(ISensorVisitor visitor)
        {
            var exceptions = new List<Exception>();
            foreach (var device in this.UpdateDevices())
            {
                try
                {
                    // A failure from one cooler is collected, so the coolers after it are still
                    // read in this pass.
                    device.Accept(visitor);
                }
                catch (Exception ex)
                {
                    exceptions.Add(ex);
                }
            }

            if (exceptions.Count > 0)
            {
                // This is thrown only after the loop ends, with one inner exception for each
                // cooler that failed.
                throw new AggregateException(exceptions);
            }

            return CompletedTask.Empty;
        }

        /// <summary>
        /// Data for a device that is not attached is dropped.
        /// </summary>
        public Task ProcessControlData(DeviceCommunicationData data)
        {
            // Only the cache is searched. A cooler attached since the last poll is dropped until a
            // poll adds it.
            var device = this.GetDevices().FirstOrDefault(d => d.DeviceInstance == data.DeviceInfo);
            if (device != null)
            {
                device.ProcessControlData(data, this.notifyClient);
            }

            return CompletedTask.Empty;
        }

        public Task SetAllLeds(IReadableSettings settings, RgbColor color)
        {
            foreach (var device in this.GetDevices())
            {
                device.SetAllLeds(color);
            }

            return CompletedTask.Empty;
        }

        public Task SetAllFans100Percents()
        {
            foreach (var device in this.GetDevices())
            {
                device.SetAllFans100Percents();
            }

            return CompletedTask.Empty;
        }

        public void RegisterGroups(IGroupsService groups)
        {
            // The singleton is shared. A later registration, from this instance or another,
            // replaces the service for every cooler.
            GroupsServiceProvider.Instance.GroupsService = groups;
        }

        public void RegisterNotificationsCallback(Action<string> notificateClientAction)
        {
            this.notifyClient = notificateClientAction;
        }

        private List<ValvoNiaProDevice> GetDevices()
        {
            // This is the same lock object used by UpdateDevices, so this copy never sees a
            // half-updated cache.
            lock (ValvoNiaProDevice.CachedDevices)
            {
                return ValvoNiaProDevice.CachedDevices.ToList();
            }
        }

        /// <summary>
        /// A newly attached cooler is kept only once its Luid is read; one without a usable Luid,
        /// or with the Luid of another cooler, is given a free one first. Coolers no longer
        /// attached leave the cache.
        /// </summary>
        private List<ValvoNiaProDevice> UpdateDevices()
        {
            // USB enumeration runs before the lock is taken, so it does not block other cache
            // readers.
            var attached = matchedDevices.SelectMany(m => SI_Devices.GetDevices(m.Vid, m.Pid)).ToList();
            lock (ValvoNiaProDevice.CachedDevices)
            {
                var cache = ValvoNiaProDevice.CachedDevices;
                // A device counts as the same cooler when its Pid and Serial match. A cooler that
                // was removed has to pass the Luid checks again when it returns.
                cache.RemoveAll(d => !attached.Any(a => a.Pid == d.Pid && a.Serial == d.Serial));
                foreach (var info in attached)
                {
                    var device = cache.FirstOrDefault(d => d.Pid == info.Pid && d.Serial == info.Serial);
                    if (device != null)
                    {
                        // The enumeration index of a known cooler is replaced by the one from this
                        // enumeration.
                        device.Index = info.Index;
                        continue;
                    }

                    device = new ValvoNiaProDevice(info.Name, info.Vid, info.Pid, info.Serial, info.Index) { Communicator = this.communicator };
                    // A cooler whose Luid cannot be read is not cached. It is tried again on the
                    // next poll.
                    if (!device.ReadLUID())
                    {
                        continue;
                    }

                    if (!device.IsLuidValid() || cache.Any(d => d.Luid == device.Luid))
                    {
                        // This picks the smallest Luid, starting at 1, that no cached cooler has.
                        // For example, with cached Luids 1, 2 and 4, it picks 3.
                        ushort luid = 1;
                        while (cache.Any(d => d.Luid == luid))
                        {
                            luid++;
                        }

                        // If the write fails, the cooler is left out of the cache and tried again
                        // on the next poll.
                        if (!device.WriteLUID(luid))
                        {
                            continue;
                        }
                    }

                    cache.Add(device);
                }

                // This returns a copy, so Accept calls the devices after the lock is released.
                return cache.ToList();
            }
        }
    }
}
