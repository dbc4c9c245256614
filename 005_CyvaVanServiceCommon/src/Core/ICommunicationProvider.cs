using System;
using System.Linq;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DevicesData;

namespace CyvaVan.Service.Common.Core
{
    /// <summary>Provides abstraction for communication layer used to communicate with service client applications.</summary>
    public interface ICommunicationProvider : ISensorVisitor
    {
        /// <summary>Observable event that becomes triggered when new control data arrives from client application side.</summary>
        IObservable<DeviceCommunicationData> ControlData { get; }

        /// <summary>Observable event that becomes triggered when request to reset services alert state was received from client application side.</summary>
        IObservable<object> ResetAlertStateEvent { get; }

        /// <summary>Observable event that becomes triggered when request to gracefully shut down the server side service was received from client application side.</summary>
        IObservable<object> ShutdownServiceEvent { get; }

        /// <summary>Observable event that becomes triggered when specific devices data arrives from client application side.</summary>
        IObservable<DeviceCommunicationData[]> ClientSpecificDevicesData { get; }

        /// <summary>Handles event: Control data arrived from client application.</summary>
        /// <param name="data">Arrived control data.</param>
        void OnControlDataArrived(DeviceCommunicationData data);

        /// <summary>Handles event: Received request to reset services alert state arrived from client application.</summary>
        void OnResetAlertState();

        /// <summary>Handles event: Received request to gracefully shut down service.</summary>
        void OnShutDownService();

        /// <summary>Handles event: Debug logging state changed.</summary>
        void OnDebugLoggingChanged();

        /// <summary>Handles event: Settings changed.</summary>
        void OnSettingsChanged();

        /// <summary>Handles event: Client specific devices data arrived.</summary>
        /// <param name="data">Arrived client specific device data.</param>
        void OnClientSpecificDevicesDataArrived(DeviceCommunicationData[] data);

        /// <summary>Sends notification containing devices alert state.</summary>
        /// <param name="sensor">Sensor containing alert configuration and state.</param> 
        void SendAlertStateSensor(SensorInstance sensor);

        /// <summary>Sends notification with request to run file.</summary>
        /// <param name="fileName">File to be run.</param>
        void SendRunFileRequest(string fileName);

        /// <summary>Sends notification with request to show message in client.</summary>
        /// <param name="message">Message to be shown.</param>
        /// <returns>True if underlying communication is UI based.</returns>
        bool SendShowClientMessageRequest(string message);

        /// <summary>Sends notification with request to get specific devices.</summary>
        void SendClientSpecificDevicesQuery();

        /// <summary>Performs devices configuration update.</summary>
        /// <param name="args">Update data.</param>
        /// <returns>Configuration update task.</returns>
        System.Threading.Tasks.Task OnDevicesConfigurationChanged(DeviceChangedEventArgs args);
    }
}
