/*
 * Connects the client to the service over SignalR and turns the service's pushes into Rx streams.
 * Start launches one background Connect loop. Each pass builds a fresh connection, routes every
 * push through Deliver into a synchronized subject, checks the service's version, and waits until
 * the connection closes before pausing and trying again. Outgoing calls go through Send, which
 * uses the clientToServer proxy only while a version-checked connection is up and otherwise logs
 * and drops them. Dispose sets a flag the loop checks before each new attempt, and disposes the
 * current connection.
 */
using System;
using System.Reactive;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Extensions;
using CyvaVan.Common.Shared.Logger;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.AspNet.SignalR.Client.Transports;
using Newtonsoft.Json;

namespace CyvaVan.Core.Services
{
    /// <summary>
    /// Talks to the service's hubs under &lt;url&gt;/signalr with the long-polling transport. Pushes
    /// arrive through the given dispatcher (the UI thread in the client), so view models may
    /// change their collections from them; without one, on the connection's threads.
    /// </summary>
    public class SignalRDataService : IDataService, IDisposable
    {
        /// <summary>
        /// Connect compares this as a plain string with what the service's GetVersion returns; any
        /// difference, even "1.0.0", fails the attempt, which is retried after RetryPause.
        /// </summary>
        public const string ServiceVersion = "1.0";

        private static readonly TimeSpan RetryPause = TimeSpan.FromSeconds(5);

        private readonly ILog logger;
        private readonly string url;
        private readonly IDispatcher dispatcher;
        /// <summary>
        /// Subject.Synchronize serializes OnNext calls, so pushes arriving on several connection
        /// threads reach subscribers one at a time when no dispatcher is given.
        /// </summary>
        private readonly ISubject<DeviceCommunicationData> data = Subject.Synchronize(new Subject<DeviceCommunicationData>());
        private readonly ISubject<DeviceCommunicationData> ledColors = Subject.Synchronize(new Subject<DeviceCommunicationData>());
        private readonly ISubject<DeviceChangedEventArgs> deviceChanges = Subject.Synchronize(new Subject<DeviceChangedEventArgs>());
        private readonly ISubject<SensorInstance> alertSensors = Subject.Synchronize(new Subject<SensorInstance>());
        private readonly ISubject<string> messages = Subject.Synchronize(new Subject<string>());
        private readonly ISubject<string> files = Subject.Synchronize(new Subject<string>());
        private readonly ISubject<Unit> queries = Subject.Synchronize(new Subject<Unit>());
        private HubConnection connection;
        /// <summary>
        /// Read by Send; it is null whenever no version-checked connection is up, which makes Send
        /// log and return.
        /// </summary>
        private IHubProxy clientToServer;
        private bool started;
        private bool disposed;

        public SignalRDataService(string url, IDispatcher dispatcher = null)
        {
            this.url = url;
            this.dispatcher = dispatcher;
            this.logger = this.CreateLogger();
        }

        public IObservable<DeviceCommunicationData> Data => this.data;

        public IObservable<DeviceCommunicationData> LedColorReceived => this.ledColors;

        public IObservable<DeviceChangedEventArgs> DeviceConfigurationChanged => this.deviceChanges;

        public IObservable<SensorInstance> AlertSensor => this.alertSensors;

        public IObservable<string> ShowMessageRequest => this.messages;

        public IObservable<string> RunFileRequest => this.files;

        public IObservable<Unit> DeviceDataQueryRequest => this.queries;

        /// <summary>
        /// Connects in the background and connects again, after a pause, whenever the connection
        /// fails or closes, until disposed.
        /// </summary>
        public void Start()
        {
            // Locking on the data subject makes the check and the setting of started one step, so
            // concurrent Start calls launch only one Connect loop.
            lock (this.data)
            {
                if (this.started)
                {
                    return;
                }

                this.started = true;
            }

            // Start returns at once, before any connection exists, so a Send made right after it
            // is logged and dropped.
            Task.Run(this.Connect);
        }

        public void SendControlData(DeviceCommunicationData data)
        {
            this.Send("OnData", data);
        }

        public void SendClientDevicesData(DeviceCommunicationData[] data)
        {
            // The array is wrapped in an object array so that params passes it as one argument
            // instead of spreading its elements as separate arguments.
            this.Send("OnClientDeviceQuery", new object[] { data });
        }

        public void ResetAlertState(string profileKey)
        {
            this.Send("OnResetAlertState", profileKey);
        }

        public void SettingsChanged()
        {
            this.Send("OnSettingsChanged");
        }

        public void Dispose()
        {
            // Set first so that, once the connection ends, Connect skips the pause and leaves its
            // loop instead of reconnecting.
            this.disposed = true;
            this.connection?.Dispose();
        }

        private async Task Connect()
        {
            while (!this.disposed)
            {
                var hubConnection = new HubConnection(this.url);
                // The service's serializer writes type names where a member's type is not the
                // declared one; reading them back needs the same setting.
                hubConnection.JsonSerializer = JsonSerializer.Create(new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });
                IHubProxy configuration = hubConnection.CreateHubProxy("ConfigurationHub");
                IHubProxy serverToClient = hubConnection.CreateHubProxy("ServerToClientHub");
                IHubProxy deviceMonitor = hubConnection.CreateHubProxy("DeviceMonitorHub");
                IHubProxy toServer = hubConnection.CreateHubProxy("ClientToServerHub");
                // Pushes arrive as arrays, and Deliver emits each element as its own item: a push
                // of three readings gives three OnNext calls on Data.
                serverToClient.On<DeviceCommunicationData[]>("OnData", items => this.Deliver(this.data, items));
                serverToClient.On<DeviceCommunicationData[]>("OnLedColor", items => this.Deliver(this.ledColors, items));
                serverToClient.On<SensorInstance>("OnAlertSensor", sensor => this.Deliver(this.alertSensors, sensor));
                serverToClient.On<string>("OnShowClientMessageRequest", message => this.Deliver(this.messages, message));
                serverToClient.On<string>("OnRunFileRequest", file => this.Deliver(this.files, file));
                serverToClient.On("OnDeviceDataQueryRequest", () => this.Deliver(this.queries, Unit.Default));
                deviceMonitor.On<DeviceChangedEventArgs>("OnDeviceConfigurationChanged", args => this.Deliver(this.deviceChanges, args));
                try
                {
                    await hubConnection.Start(new LongPollingTransport());
                    string version = await configuration.Invoke<string>("GetVersion");
                    if (version != ServiceVersion)
                    {
                        throw new InvalidOperationException($"The service speaks version {version}, not {ServiceVersion}.");
                    }

                    // Completed by the Closed event; the loop awaits it, so one pass lasts as long
                    // as the connection does.
                    var closed = new TaskCompletionSource<bool>();
                    hubConnection.Closed += () => closed.TrySetResult(true);
                    this.connection = hubConnection;
                    this.clientToServer = toServer;
                    this.logger.Info("Connected to the service at {0}", this.url);
                    // Closed is hooked only after Start, so a close that came earlier would never
                    // complete the task; waiting is skipped in that case and the loop retries.
                    if (hubConnection.State == ConnectionState.Connected)
                    {
                        await closed.Task;
                    }

                    this.logger.Info("The connection to the service closed");
                }
                catch (Exception exception)
                {
                    this.logger.Info("No connection to the service at {0}: {1}", this.url, exception.Message);
                }

                // Cleared before the connection is disposed, so Send stops handing calls to the
                // proxy of a dead connection.
                this.clientToServer = null;
                hubConnection.Dispose();
                if (!this.disposed)
                {
                    await Task.Delay(RetryPause);
                }
            }
        }

        private void Send(string method, params object[] arguments)
        {
            // The field is read once into a local, so Connect clearing it cannot cause a null
            // reference between the check and the Invoke.
            IHubProxy proxy = this.clientToServer;
            if (proxy == null)
            {
                this.logger.Error("{0} not sent: no connection to the service", method);
                return;
            }

            // The call is not awaited: Send returns at once, and only a faulted invocation is
            // reported, through the log.
            proxy.Invoke(method, arguments).ContinueWith(t => this.logger.Error("{0} failed: {1}", method, t.Exception.GetBaseException().Message), TaskContinuationOptions.OnlyOnFaulted);
        }

        private void Deliver<T>(ISubject<T> subject, params T[] items)
        {
            if (items == null)
            {
                return;
            }

            // Without a dispatcher, subscribers run on the connection's thread. With one, the
            // whole batch is emitted inside one Invoke, which keeps its items together and in
            // order.
            if (this.dispatcher == null)
            {
                Array.ForEach(items, subject.OnNext);
            }
            else
            {
                this.dispatcher.Invoke(() => Array.ForEach(items, subject.OnNext));
            }
        }
    }
}
