/*
 * Keeps one process-wide monitor, created on first use of Instance, which starts two WMI watchers.
 * One watches creation events and one watches deletion events of Win32_PnPEntity whose DeviceID
 * starts with USB\VID_1B1C. Each event's DeviceID is parsed into product ID, vendor ID and serial
 * and pushed to Changed as arrived or removed. Subscribers only see events raised after they
 * subscribe.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Reactive.Subjects;
using System.Text.RegularExpressions;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.DevicesData;

namespace CyvaVan.Service.Common.Utils
{
    /// <summary>
    /// Tells when a USB device of the vendor is plugged in or removed, from the host's WMI
    /// instance events of plug-and-play devices.
    /// </summary>
    public class DeviceEventMonitor
    {
        /// <summary>
        /// {0} takes the event class, and WITHIN 2 sets WMI's polling interval in seconds. The four
        /// backslashes become two in the C# string, which WQL reads as one literal backslash in the
        /// LIKE pattern.
        /// </summary>
        private const string Query = "SELECT * FROM {0} WITHIN 2 WHERE TargetInstance ISA 'Win32_PnPEntity' AND TargetInstance.DeviceID LIKE 'USB\\\\VID_1B1C%'";

        /// <summary>
        /// Lazy's default mode builds the monitor once even under concurrent first calls, so the
        /// watchers start only once.
        /// </summary>
        private static readonly Lazy<DeviceEventMonitor> instance = new Lazy<DeviceEventMonitor>(() => new DeviceEventMonitor());

        // A device id reads USB\VID_1B1C&PID_0C04\<serial>.
        private static readonly Regex DeviceId = new Regex(@"VID_([0-9A-F]{4})&PID_([0-9A-F]{4})[^\\]*\\?(.*)", RegexOptions.IgnoreCase);

        private readonly Subject<DeviceChangedEventArgs> changed = new Subject<DeviceChangedEventArgs>();

        // Kept, so that the watchers live as long as the monitor.
        private readonly List<ManagementEventWatcher> watchers = new List<ManagementEventWatcher>();

        private DeviceEventMonitor()
        {
            this.Watch("__InstanceCreationEvent", DeviceChangeType.Arrived);
            this.Watch("__InstanceDeletionEvent", DeviceChangeType.Removed);
        }

        public static DeviceEventMonitor Instance
        {
            get { return instance.Value; }
        }

        public IObservable<DeviceChangedEventArgs> Changed
        {
            get { return this.changed; }
        }

        private void Watch(string eventClass, DeviceChangeType changeType)
        {
            var watcher = new ManagementEventWatcher { Query = new WqlEventQuery(string.Format(Query, eventClass)) };
            // The handler captures changeType, so one OnEventArrived serves both watchers.
            watcher.EventArrived += (sender, e) => this.OnEventArrived(e, changeType);
            watcher.Start();
            this.watchers.Add(watcher);
        }

        private void OnEventArrived(EventArrivedEventArgs e, DeviceChangeType changeType)
        {
            var device = (ManagementBaseObject)e.NewEvent.Properties["TargetInstance"].Value;
            // For USB\VID_1B1C&PID_0C04&MI_00\ABC123, the groups are 1B1C, 0C04 and ABC123,
            // because [^\\]* absorbs &MI_00. An id with no further backslash gives an empty
            // serial, and a DeviceID that does not match raises no event.
            Match match = DeviceId.Match(Convert.ToString(device.Properties["DeviceID"].Value));
            if (match.Success)
            {
                // Vendor and product are lowercased, the form the other DeviceInstance values in
                // this code use; the serial keeps its case, and the product comes before the
                // vendor.
                var instance = new DeviceInstance(match.Groups[2].Value.ToLowerInvariant(), match.Groups[1].Value.ToLowerInvariant(), match.Groups[3].Value);
                this.changed.OnNext(new DeviceChangedEventArgs(changeType, instance));
            }
        }
    }
}
