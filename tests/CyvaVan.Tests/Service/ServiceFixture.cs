using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Service;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.AspNet.SignalR.Client.Http;
using Microsoft.AspNet.SignalR.Client.Transports;
using Newtonsoft.Json;
using Xunit;

namespace CyvaVan.Tests.Service
{
    [CollectionDefinition("Service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture>
    {
    }

    /// <summary>
    /// The service started once, in test-all mode on a free loopback port, for the tests of the
    /// collection: its hubs keep process-wide state. The settings file is put back afterwards.
    /// </summary>
    public sealed class ServiceFixture : IDisposable
    {
        private static readonly string SettingsPath = Path.Combine(UtilFunctions.GetLocalFolderPath(), "Settings.json");
        private readonly byte[] savedSettings = File.Exists(SettingsPath) ? File.ReadAllBytes(SettingsPath) : null;

        public ServiceFixture()
        {
            this.Url = "http://127.0.0.1:" + FreePort() + "/";
            var console = new StringWriter();
            TextWriter previous = Console.Out;
            Console.SetOut(console);
            this.Service = new WindowsService();
            typeof(WindowsService).GetMethod("Start", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(this.Service, new object[] { new[] { "-testall", "-url", this.Url, "-pause", "200" } });
            Console.SetOut(previous);
            this.StartOutput = console.ToString();
        }

        public string Url { get; }

        public WindowsService Service { get; }

        public string StartOutput { get; }

        /// <summary>
        /// Settings as the client writes them, in the file the service reads.
        /// </summary>
        public WriteableSettings Settings => new WriteableSettings(this.Store);

        public KeyValueStoreFactory Store { get; } = new KeyValueStoreFactory(new AppSettingsCollection());

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            this.Service.Stop();
            if (this.savedSettings != null)
            {
                File.WriteAllBytes(SettingsPath, this.savedSettings);
            }
            else
            {
                File.Delete(SettingsPath);
            }
        }
    }

    /// <summary>
    /// A client of the service as the program's client connects: long polling and its
    /// serializer's settings.
    /// </summary>
    public sealed class ServiceClient : IDisposable
    {
        private readonly HubConnection connection;

        private ServiceClient(string url)
        {
            this.connection = new HubConnection(url);
            this.connection.JsonSerializer = JsonSerializer.Create(new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });
            this.Configuration = this.connection.CreateHubProxy("ConfigurationHub");
            this.ToServer = this.connection.CreateHubProxy("ClientToServerHub");
            this.FromServer = this.connection.CreateHubProxy("ServerToClientHub");
            this.FromServer.On<DeviceCommunicationData[]>("OnData", data => Array.ForEach(data, this.Data.Add));
            this.FromServer.On<SensorInstance>("OnAlertSensor", this.Alerts.Add);
        }

        public IHubProxy Configuration { get; }

        public IHubProxy ToServer { get; }

        public IHubProxy FromServer { get; }

        public BlockingCollection<DeviceCommunicationData> Data { get; } = new BlockingCollection<DeviceCommunicationData>();

        public BlockingCollection<SensorInstance> Alerts { get; } = new BlockingCollection<SensorInstance>();

        public static async Task<ServiceClient> Connect(string url)
        {
            var client = new ServiceClient(url);
            await client.connection.Start(new LongPollingTransport(new PlainHttpClient()));
            return client;
        }

        /// <summary>
        /// The first pushed item that matches within the time, or the default.
        /// </summary>
        public static T Next<T>(BlockingCollection<T> items, Func<T, bool> match, int seconds = 10)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            T item;
            while (items.TryTake(out item, end - DateTime.UtcNow > TimeSpan.Zero ? end - DateTime.UtcNow : TimeSpan.Zero))
            {
                if (match(item))
                {
                    return item;
                }
            }

            return default(T);
        }

        public static bool Arrives<T>(BlockingCollection<T> items, Func<T, bool> match, int seconds = 10)
        {
            return !Equals(Next(items, match, seconds), default(T));
        }

        /// <summary>
        /// Drops what was pushed so far.
        /// </summary>
        public void Clear()
        {
            while (this.Data.TryTake(out _) || this.Alerts.TryTake(out _))
            {
            }
        }

        public void Dispose()
        {
            this.connection.Dispose();
        }

        /// <summary>
        /// Mono's request scheduler behind the default (web request) handler can deadlock when a
        /// poll and a send start together; the plain handler sends on its own sockets.
        /// </summary>
        private sealed class PlainHttpClient : DefaultHttpClient
        {
            protected override HttpMessageHandler CreateHandler()
            {
                return new HttpClientHandler();
            }
        }
    }
}
