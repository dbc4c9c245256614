// Stands in for System.Management's ManagementEventWatcher, WqlEventQuery and EventArrivedEventArgs: this host has no WMI, so no event arrives.
namespace System.Management
{
    public class ManagementEventWatcher
    {
        public WqlEventQuery Query { get; set; }

        /// <summary>
        /// No event ever arrives, so handlers are not kept.
        /// </summary>
        public event EventHandler<EventArrivedEventArgs> EventArrived
        {
            add { }
            remove { }
        }

        public void Start()
        {
        }
    }

    public class WqlEventQuery
    {
        public WqlEventQuery(string eventClassName)
        {
        }
    }

    public class EventArrivedEventArgs : EventArgs
    {
        internal EventArrivedEventArgs(ManagementBaseObject newEvent)
        {
            this.NewEvent = newEvent;
        }

        public ManagementBaseObject NewEvent { get; }
    }
}
