// Stand-in for SignalR's hub types: Hub, IHub, [HubName] and the hub context whose Clients.All pushes to every client.
using System;
using System.Dynamic;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Hubs;
using Microsoft.AspNet.SignalR.Infrastructure;

namespace Microsoft.AspNet.SignalR
{
    // Declared here, not in .Hubs, so that the service's files that name it with only this namespace imported compile.
    public interface IHub
    {
        Task OnConnected();

        Task OnDisconnected(bool stopCalled);
    }

    public abstract class Hub : IHub
    {
        public virtual Task OnConnected()
        {
            return Task.CompletedTask;
        }

        public virtual Task OnDisconnected(bool stopCalled)
        {
            return Task.CompletedTask;
        }
    }

    public interface IHubContext
    {
        IHubConnectionContext<dynamic> Clients { get; }
    }
}

namespace Microsoft.AspNet.SignalR.Hubs
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class HubNameAttribute : Attribute
    {
        public HubNameAttribute(string hubName)
        {
            this.HubName = hubName;
        }

        public string HubName { get; private set; }
    }

    public interface IHubConnectionContext<T>
    {
        T All { get; }
    }

    internal class HubContext : IHubContext, IHubConnectionContext<object>
    {
        public HubContext(ConnectionManager connectionManager, string hubName)
        {
            this.All = new AllClients(connectionManager, hubName);
        }

        public IHubConnectionContext<dynamic> Clients
        {
            get { return this; }
        }

        public object All { get; private set; }

        // Any method called on it is sent to every client connected to the hub; the call returns a Task.
        private class AllClients : DynamicObject
        {
            private readonly ConnectionManager connectionManager;
            private readonly string hubName;

            public AllClients(ConnectionManager connectionManager, string hubName)
            {
                this.connectionManager = connectionManager;
                this.hubName = hubName;
            }

            public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
            {
                result = this.connectionManager.Send(this.hubName, binder.Name, args);
                return true;
            }
        }
    }
}
