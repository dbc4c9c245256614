/*
 * Bridges the SignalR hubs and the rest of the service in both directions. Incoming hub calls
 * become values on Rx subjects exposed as observables, or direct calls into settings and logging.
 * Outgoing requests go to the static ServerToClientHub methods or are broadcast through the
 * DeviceMonitorHub context. Consumers subscribe to the observables to receive what clients send.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Service.Hubs;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Common.Shared.Logger;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Service.Service
{
    public class SignalRCommunicationProvider : ICommunicationProvider, ISensorVisitor, ILedColorCommunicationProvider
    {
        /// <summary>
        /// Subjects are hot: a subscriber sees only values pushed after it subscribes, and values
        /// pushed while there are no subscribers are lost.
        /// </summary>
        private readonly Subject<DeviceCommunicationData> controlDataSource = new Subject<DeviceCommunicationData>();
        private readonly Subject<string> resetAlertEventSource = new Subject<string>();
        private readonly Subject<object> shutdownEventSource = new Subject<object>();
        private readonly Subject<DeviceCommunicationData[]> clientSpecificDevicesDataSource = new Subject<DeviceCommunicationData[]>();

        /// <summary>
        /// Settings is kept so that OnSettingsChanged can call Update on the same instance.
        /// </summary>
        public SignalRCommunicationProvider(IReadableSettings settings)
        {
            Settings = settings;
        }

        public IReadableSettings Settings { get; private set; }

        public IObservable<DeviceCommunicationData> ControlData { get { return controlDataSource; } }

        public IObservable<string> ResetAlertStateEvent { get { return resetAlertEventSource; } }
        
        public IObservable<object> ShutdownServiceEvent { get { return shutdownEventSource; } }

        public IObservable<DeviceCommunicationData[]> ClientSpecificDevicesData { get { return clientSpecificDevicesDataSource; } }

        public void OnControlDataArrived(DeviceCommunicationData data)
        {
            controlDataSource.OnNext(data);
        }

        public void OnClientSpecificDevicesDataArrived(DeviceCommunicationData[] data)
        {
            clientSpecificDevicesDataSource.OnNext(data);
        }

        public void OnResetAlertState(string profileKey)
        {
            resetAlertEventSource.OnNext(profileKey);
        }
        public void OnShutDownService()
        {
            // The shutdown event has no payload, so null is pushed and subscribers react to the
            // signal alone.
            shutdownEventSource.OnNext(null);
        }
        public void OnDebugLoggingChanged()
        {
            // The configurator is resolved from the global dependency resolver at call time, not
            // injected.
            var nlogConfigurator = GlobalHost.DependencyResolver.Resolve<NLogConfigurator>();
            nlogConfigurator.ChangeSettings();
        }
        public void OnSettingsChanged()
        {
            Settings.Update();
        }

        #region ICommunicationProvider

        public void SendRunFileRequest(string filePath)
        {
            ServerToClientHub.PushRunFileRequest(filePath);
        }

        // Returns true if message target found
        public bool SendShowClientMessageRequest(string message)
        {
            // True only when ServerToClientHub counted at least one connection.
            return ServerToClientHub.PushShowClientMessageRequest(message);
        }

        public void SendAlertStateSensor(SensorInstance sensor)
        {
            ServerToClientHub.PushAlertSensor(sensor);
        }

        public void SendClientSpecificDevicesQuery()
        {
            ServerToClientHub.PushDevicesDataRequest();
        }

        /// <summary>
        /// Unlike the other sends, this returns the Task of the SignalR broadcast, so callers can
        /// await it.
        /// </summary>
        public Task OnDevicesConfigurationChanged(DeviceChangedEventArgs args)
        {
            return ForAllClientsOf<DeviceMonitorHub>().OnDeviceConfigurationChanged(args);
        }

        /// <summary>
        /// As the sensor visitor, each visited data array is broadcast to all ServerToClientHub
        /// clients.
        /// </summary>
        public void Visit(DeviceCommunicationData[] communicationData)
        {
            ServerToClientHub.OnData(communicationData);
        }

        public void OnLedColor(DeviceCommunicationData[] communicationData)
        {
            ServerToClientHub.OnLedColor(communicationData);
        }

        /// <summary>
        /// Clients.All is dynamic, so the invoked method name is not checked at compile time and is
        /// sent to clients exactly as written.
        /// </summary>
        private dynamic ForAllClientsOf<T>() where T : IHub
        {
            return GlobalHost.ConnectionManager.GetHubContext<T>().Clients.All;
        }

        public void SendDeviceSharingSettingsChanged(string[] devices)
        {
            ServerToClientHub.OnSendDeviceSharingSettingsChanged(devices);
        }
        #endregion
    }
}
