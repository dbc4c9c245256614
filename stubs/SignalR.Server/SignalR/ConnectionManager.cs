// Stand-in for SignalR's connection manager: the connected clients, the messages waiting for their next poll, and hub invocation.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Hubs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.AspNet.SignalR.Infrastructure
{
    public interface IConnectionManager
    {
        /// <summary>
        /// SignalR's IConnectionManager also offers GetHubContext by hub name and
        /// GetConnectionContext; this stub has only the generic hub lookup.
        /// </summary>
        IHubContext GetHubContext<T>() where T : IHub;
    }

    internal class ConnectionManager : IConnectionManager
    {
        // A client that has not polled for this long is taken as gone.
        public static readonly TimeSpan DisconnectTimeout = TimeSpan.FromSeconds(30);

        private readonly IDependencyResolver resolver;
        private readonly Dictionary<string, ClientConnection> connections = new Dictionary<string, ClientConnection>();
        private readonly Lazy<Dictionary<string, HubDescriptor>> hubs = new Lazy<Dictionary<string, HubDescriptor>>(FindHubs);
        private readonly Timer sweeper;

        public ConnectionManager(IDependencyResolver resolver)
        {
            this.resolver = resolver;
            this.sweeper = new Timer(state => this.DropStaleConnections(), null, 5000, 5000);
        }

        private HubPipeline Pipeline
        {
            get { return (HubPipeline)this.resolver.Resolve<IHubPipeline>(); }
        }

        public IHubContext GetHubContext<T>() where T : IHub
        {
            return new HubContext(this, HubName(typeof(T)));
        }

        // Registers the client under its token and calls OnConnected of each hub it named.
        public async Task Connect(string connectionId, IEnumerable<string> hubNames)
        {
            // Names of unknown hubs are dropped without error here; SignalR rejects a connection
            // that names a hub it cannot resolve.
            var connection = new ClientConnection
            {
                Hubs = hubNames.Select(this.FindHub).Where(h => h != null).ToList(),
                LastSeen = DateTime.UtcNow,
            };
            lock (this.connections)
            {
                this.connections[connectionId] = connection;
            }

            foreach (var hub in connection.Hubs)
            {
                await this.CreateHub(hub).OnConnected();
            }
        }

        public async Task Disconnect(string connectionId, bool stopCalled)
        {
            ClientConnection connection;
            lock (this.connections)
            {
                if (!this.connections.TryGetValue(connectionId, out connection))
                {
                    return;
                }
                this.connections.Remove(connectionId);
                connection.Signal?.TrySetResult(true);
            }

            foreach (var hub in connection.Hubs)
            {
                await this.CreateHub(hub).OnDisconnected(stopCalled);
            }
        }

        // Waits until messages are queued for the client or the timeout passes; null when the client is unknown.
        public async Task<string> Poll(string connectionId, TimeSpan timeout)
        {
            ClientConnection connection;
            TaskCompletionSource<bool> signal;
            lock (this.connections)
            {
                if (!this.connections.TryGetValue(connectionId, out connection))
                {
                    return null;
                }
                // A newer poll ends the one still waiting.
                connection.Signal?.TrySetResult(true);
                signal = connection.Signal = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                if (connection.Messages.Count > 0)
                {
                    signal.TrySetResult(true);
                }
            }

            await Task.WhenAny(signal.Task, Task.Delay(timeout));

            lock (this.connections)
            {
                if (connection.Signal == signal)
                {
                    connection.Signal = null;
                }
                connection.LastSeen = DateTime.UtcNow;
                connection.MessageId += connection.Messages.Count;
                var response = "{\"C\":\"" + connection.MessageId + "\",\"M\":[" + string.Join(",", connection.Messages) + "]}";
                connection.Messages.Clear();
                return response;
            }
        }

        // Queues a client method call for every client connected to the hub.
        public Task Send(string hubName, string method, object[] args)
        {
            var context = new HubInvokerContext { Invocation = new ClientHubInvocation { Hub = hubName, Method = method, Args = args } };
            this.Pipeline.Send(context, () =>
            {
                var message = this.Serialize(context.Invocation);
                lock (this.connections)
                {
                    foreach (var connection in this.connections.Values)
                    {
                        if (connection.Hubs.Any(h => string.Equals(h.Name, context.Invocation.Hub, StringComparison.OrdinalIgnoreCase)))
                        {
                            connection.Messages.Add(message);
                            connection.Signal?.TrySetResult(true);
                        }
                    }
                }
            });
            return Task.CompletedTask;
        }

        // Runs a hub invocation sent by a client ({"H","M","A","I"}) and returns the response for it ({"I","R"} or {"I","E"}).
        public async Task<string> Invoke(string data, bool detailedErrors)
        {
            var invocation = JObject.Parse(data);
            var id = (string)invocation["I"];
            var hubName = (string)invocation["H"];
            var methodName = (string)invocation["M"];
            var args = invocation["A"] == null ? new JToken[0] : invocation["A"].ToArray();
            try
            {
                var result = await this.Invoke(hubName, methodName, args);
                return this.Serialize(new Dictionary<string, object> { { "I", id }, { "R", result } });
            }
            catch (Exception e)
            {
                var error = detailedErrors ? e.Message : string.Format("There was an error invoking Hub method '{0}.{1}'.", hubName, methodName);
                return this.Serialize(new Dictionary<string, object> { { "I", id }, { "E", error } });
            }
        }

        private async Task<object> Invoke(string hubName, string methodName, JToken[] args)
        {
            var descriptor = this.FindHub(hubName);
            if (descriptor == null)
            {
                throw new InvalidOperationException(string.Format("'{0}' Hub could not be resolved.", hubName));
            }

            // Public instance methods of the hub class, not those of Hub or object, matched by name and argument count.
            var method = descriptor.HubType.GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m =>
                string.Equals(m.Name, methodName, StringComparison.OrdinalIgnoreCase)
                && m.GetParameters().Length == args.Length
                && !m.GetBaseDefinition().DeclaringType.IsAssignableFrom(typeof(Hub)));
            if (method == null)
            {
                throw new InvalidOperationException(string.Format("'{0}' method could not be resolved on hub '{1}'.", methodName, hubName));
            }

            var serializer = this.resolver.Resolve<JsonSerializer>();
            var parameters = method.GetParameters();
            var hub = this.CreateHub(descriptor);
            var context = new HubInvokerContext
            {
                Hub = hub,
                MethodDescriptor = new MethodDescriptor
                {
                    Hub = descriptor,
                    Name = method.Name,
                    Parameters = parameters.Select(p => new ParameterDescriptor { Name = p.Name, ParameterType = p.ParameterType }).ToList(),
                },
                Args = args.Select((a, i) => a.ToObject(parameters[i].ParameterType, serializer)).ToList(),
            };

            return await this.Pipeline.Invoke(context, async () =>
            {
                object result;
                try
                {
                    result = method.Invoke(hub, context.Args.ToArray());
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    throw;
                }

                var task = result as Task;
                if (task == null)
                {
                    return result;
                }
                await task;
                return method.ReturnType.IsGenericType ? task.GetType().GetProperty("Result").GetValue(task) : null;
            });
        }

        /// <summary>
        /// A new hub is made for each call and never disposed; in SignalR a hub is IDisposable, is
        /// disposed after each call and has Context, Clients and Groups set first, none of which
        /// this stub does.
        /// </summary>
        private IHub CreateHub(HubDescriptor descriptor)
        {
            return (IHub)(this.resolver.GetService(descriptor.HubType) ?? Activator.CreateInstance(descriptor.HubType));
        }

        private HubDescriptor FindHub(string hubName)
        {
            HubDescriptor descriptor;
            return hubName != null && this.hubs.Value.TryGetValue(hubName, out descriptor) ? descriptor : null;
        }

        private string Serialize(object value)
        {
            var writer = new StringWriter(CultureInfo.InvariantCulture);
            this.resolver.Resolve<JsonSerializer>().Serialize(writer, value);
            return writer.ToString();
        }

        private void DropStaleConnections()
        {
            List<string> stale;
            lock (this.connections)
            {
                stale = this.connections
                    .Where(c => c.Value.Signal == null && DateTime.UtcNow - c.Value.LastSeen > DisconnectTimeout)
                    .Select(c => c.Key)
                    .ToList();
            }
            foreach (var connectionId in stale)
            {
                _ = this.Disconnect(connectionId, false);
            }
        }

        private static string HubName(Type hubType)
        {
            var attribute = hubType.GetCustomAttribute<HubNameAttribute>();
            return attribute != null ? attribute.HubName : hubType.Name;
        }

        // The hub classes of the loaded assemblies, by hub name (case-insensitive).
        private static Dictionary<string, HubDescriptor> FindHubs()
        {
            var hubs = new Dictionary<string, HubDescriptor>(StringComparer.OrdinalIgnoreCase);
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }

                foreach (var type in types.Where(t => typeof(IHub).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface))
                {
                    var name = HubName(type);
                    hubs[name] = new HubDescriptor { Name = name, HubType = type };
                }
            }
            return hubs;
        }

        private class ClientConnection
        {
            public List<HubDescriptor> Hubs { get; set; }

            public List<string> Messages { get; } = new List<string>();

            public int MessageId { get; set; }

            // Set while a poll waits for messages.
            public TaskCompletionSource<bool> Signal { get; set; }

            public DateTime LastSeen { get; set; }
        }
    }
}
