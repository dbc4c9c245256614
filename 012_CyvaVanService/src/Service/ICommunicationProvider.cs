/*
 * Declares the contract of a communication provider that is also a sensor visitor. It pairs
 * observable streams with On... methods taking matching payloads: control data, client-specific
 * device data arrays, and payload-less reset-alert and shutdown events. It adds send operations
 * for alert-state sensors, file-run requests, client messages and device queries, plus an
 * awaitable hook for device configuration changes.
 */
using System.Threading.Tasks;
using System.Reactive.Linq;
using System;

using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DevicesData;

namespace CyvaVan.Service.Service
{
    public interface ICommunicationProvider : ISensorVisitor
    {
        #region Public Properties

        IObservable<DeviceCommunicationData> ControlData { get; }

        IObservable<object> ResetAlertStateEvent { get; }
        IObservable<object> ShutdownServiceEvent { get; }
        #endregion Public Properties

        #region Public Methods

        void OnControlDataArrived(DeviceCommunicationData data);
        void OnResetAlertState();
        void OnShutDownService();
        void OnDebugLoggingChanged();

        void OnClientSpecificDevicesDataArrived(DeviceCommunicationData[] data);

        IObservable<DeviceCommunicationData[]> ClientSpecificDevicesData { get; }

        void SendAlertStateSensor(SensorInstance sensor);

        void SendRunFileRequest(string fileName);
        /// <summary>
        /// Unlike the other send operations this returns a bool, so callers can learn whether the
        /// message request went out.
        /// </summary>
        bool SendShowClientMessageRequest(string message);

        /// <summary>Send client specific devices request</summary>
        void SendClientSpecificDevicesQuery();

        Task OnDevicesConfigurationChanged(DeviceChangedEventArgs args);

        #endregion Public Methods
    }
}
