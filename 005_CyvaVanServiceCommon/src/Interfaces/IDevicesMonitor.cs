using System;
using CyvaVan.Common.Shared.DevicesData;

namespace CyvaVan.Service.Common.Interfaces
{
    /// <summary>
    /// Polls the device components and hands them the control requests.
    /// </summary>
    public interface IDevicesMonitor : IDisposable
    {
        void Start();

        void Stop();

        /// <summary>
        /// Gives every component that keeps a preset its preset, as the service stops.
        /// </summary>
        void SetDevicesPreset();

        void OnControllerData(DeviceCommunicationData data);
    }
}
