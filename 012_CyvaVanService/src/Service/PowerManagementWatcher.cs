/*
 * Tracks whether Windows is suspended or running by listening to WMI power-management events
 * through one lazily created shared instance. The first read of Instance builds it, assumes Awake
 * and starts the watcher. Each suspend or resume event then updates the stored status and raises
 * PowerManagementStatusChanged with the new value.
 */
using System;
using System.Management;

namespace CyvaVan.Service.Service
{
    public class PowerManagementWatcher
    {
        /// <summary>
        /// Suspend has the same underlying value as Sleeping, so the two names compare equal.
        /// </summary>
        public enum PowerStatus { Sleeping, Awake, Suspend = Sleeping };

        public class PowerManagementStatusChangedEventArgs : EventArgs
        {
            public PowerManagementStatusChangedEventArgs(PowerStatus status)
            {
                PowerManagementStatus = status;
            }

            public PowerStatus PowerManagementStatus { get; private set; }
        }

        public event EventHandler<PowerManagementStatusChangedEventArgs> PowerManagementStatusChanged;

        /// <summary>
        /// Lazy's default mode runs the constructor only once, even if several threads read
        /// Instance at the same time, so only one WMI watcher is started.
        /// </summary>
        private static readonly Lazy<PowerManagementWatcher> instance = new Lazy<PowerManagementWatcher>(() => new PowerManagementWatcher());
        public static PowerManagementWatcher Instance
        {
            get
            {
                return instance.Value;
            }
        }

        public PowerStatus PowerManagementStatus { get; private set; }

        public bool CanProcess { get => PowerManagementStatus == PowerStatus.Awake; }

        public bool IsAwake { get => CanProcess; }

        private readonly ManagementEventWatcher eventWatcher;
        private readonly WqlEventQuery query;

        private PowerManagementWatcher()
        {
            // The status starts as Awake without checking the machine, so it only reflects events
            // seen from this point on.
            PowerManagementStatus = PowerStatus.Awake;

            eventWatcher = new ManagementEventWatcher();
            query = new WqlEventQuery("Win32_PowerManagementEvent");
            eventWatcher.Query = query;
            eventWatcher.EventArrived += watcherEventArrived;
            eventWatcher.Start();
        }

        private void watcherEventArrived(object sender, EventArrivedEventArgs e)
        {
            int eventType = Convert.ToInt32(e.NewEvent.Properties["EventType"].Value);

            switch (eventType)
            {
                case 4: // suspend
                    PowerManagementStatus = PowerStatus.Sleeping;
                    break;
                case 7: // resume
                case 18: // automatic resume
                    PowerManagementStatus = PowerStatus.Awake;
                    break;
                // Any other event type returns here, so the status is unchanged and no
                // notification is raised.
                default:
                    return;
            }

            // The event is raised even when the status did not change, for example when event 7 is
            // followed by event 18.
            PowerManagementStatusChanged?.Invoke(this, new PowerManagementStatusChangedEventArgs(PowerManagementStatus));
        }
    }
}
