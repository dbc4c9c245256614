/*
 * Connects each power supply from the factory to the service. A poll reads every device and hands
 * its data to the visitor. Control data goes to the device whose instance matches. The alert calls
 * run each fan at full duty and then give back its earlier mode and duty. Every device call here
 * runs under a lock on that device object, so a read, a control request and an alert call never
 * overlap on the same supply.
 */
using System.Linq;
using System.Threading.Tasks;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Devices.Zalvivo.Factories;

namespace CyvaVan.Devices.Zalvivo
{
    /// <summary>
    /// The digital power supplies that the factory finds: read on every pass, given the control
    /// requests for them, and their fans run full during an alert.
    /// </summary>
    public class ZalvivoDeviceComponent : IDeviceComponent, IControlFansComponent, IRestoreControlFansComponent
    {
        private readonly IZalvivoFactory factory;

        public ZalvivoDeviceComponent(IZalvivoFactory factory)
        {
            this.factory = factory;
        }

        public Task Accept(ISensorVisitor visitor)
        {
            foreach (ZalvivoDevice device in this.factory.GetDevices())
            {
                DeviceCommunicationData[] data;
                // Only the read holds the device lock. The visitor runs after it is released, so a
                // slow visitor does not block control requests.
                lock (device)
                {
                    data = device.Read();
                }

                visitor.Visit(data);
            }

            return CompletedTask.Empty;
        }

        /// <summary>
        /// A request for a device that is not found is dropped.
        /// </summary>
        public Task ProcessControlData(DeviceCommunicationData data)
        {
            // The factory is asked again on each request, so a device added after the last poll
            // can still be found.
            ZalvivoDevice device = this.factory.GetDevices().FirstOrDefault(d => d.Instance == data.DeviceInfo);
            if (device != null)
            {
                lock (device)
                {
                    device.ProcessControlData(data);
                }
            }

            return CompletedTask.Empty;
        }

        public Task SetAllFans100Percents()
        {
            foreach (ZalvivoDevice device in this.factory.GetDevices())
            {
                lock (device)
                {
                    // Calling this again during an alert keeps the mode and duty saved by the
                    // first call, so a later restore returns to the state before the alert.
                    device.SetFanFull();
                }
            }

            return CompletedTask.Empty;
        }

        public Task RestoreAllFansFromAlert()
        {
            foreach (ZalvivoDevice device in this.factory.GetDevices())
            {
                lock (device)
                {
                    device.RestoreFan();
                }
            }

            return CompletedTask.Empty;
        }
    }
}
