/*
 * Declares the contract for a communication provider that is also a sensor visitor and an LED
 * color provider. It exposes observable streams for control data, alert-state resets, shutdown and
 * client-specific device data. On... methods receive those events, and Send... methods carry
 * outgoing requests.
 */
using System;
using System.Threading.Tasks;

using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.DevicesData;

namespace CyvaVan.Common.Shared.Communication
{
    public interface ICommunicationProvider : ISensorVisitor, ILedColorCommunicationProvider
    {
        IObservable<DeviceCommunicationData> ControlData { get; }
        IObservable<String> ResetAlertStateEvent { get; }
        IObservable<Object> ShutdownServiceEvent { get; }

        IObservable<DeviceCommunicationData[]> ClientSpecificDevicesData { get; }

        void OnControlDataArrived(DeviceCommunicationData data);
        void OnResetAlertState(String profileKey);
        void OnShutDownService();
        void OnDebugLoggingChanged();
        void OnSettingsChanged();
        void OnClientSpecificDevicesDataArrived(DeviceCommunicationData[] data);

        void SendAlertStateSensor(SensorInstance sensor);
        void SendRunFileRequest(String fileName);
        /// <summary>
        /// Unlike the other send methods, this one returns a Boolean result to the caller.
        /// </summary>
        Boolean SendShowClientMessageRequest(String message);
        void SendClientSpecificDevicesQuery();

        /// <summary>
        /// Returns a Task so callers can await the handling of a device configuration change.
        /// </summary>
        Task OnDevicesConfigurationChanged(DeviceChangedEventArgs args);
        void SendDeviceSharingSettingsChanged(String[] devices);
    }
}
