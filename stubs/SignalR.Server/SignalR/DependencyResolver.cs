// Stand-in for SignalR's dependency resolver: one factory per service type, the host's own services registered first.
using System;
using System.Collections.Generic;
using Microsoft.AspNet.SignalR.Hubs;
using Microsoft.AspNet.SignalR.Infrastructure;
using Newtonsoft.Json;

namespace Microsoft.AspNet.SignalR
{
    /// <summary>
    /// Lacks SignalR's IDisposable and the overload that registers several factories for one type,
    /// so GetServices yields one service at most.
    /// </summary>
    public interface IDependencyResolver
    {
        object GetService(Type serviceType);

        IEnumerable<object> GetServices(Type serviceType);

        void Register(Type serviceType, Func<object> activator);
    }

    public class DefaultDependencyResolver : IDependencyResolver
    {
        private readonly Dictionary<Type, Func<object>> activators = new Dictionary<Type, Func<object>>();

        public DefaultDependencyResolver()
        {
            // Registered through the virtual Register, before a derived resolver's constructor body has run.
            var serializer = new JsonSerializer();
            this.Register(typeof(JsonSerializer), () => serializer);
            var pipeline = new HubPipeline();
            this.Register(typeof(IHubPipeline), () => pipeline);
            var connectionManager = new Lazy<ConnectionManager>(() => new ConnectionManager(this));
            this.Register(typeof(IConnectionManager), () => connectionManager.Value);
        }

        public virtual object GetService(Type serviceType)
        {
            Func<object> activator;
            lock (this.activators)
            {
                if (!this.activators.TryGetValue(serviceType, out activator))
                {
                    return null;
                }
            }
            return activator();
        }

        public virtual IEnumerable<object> GetServices(Type serviceType)
        {
            var service = this.GetService(serviceType);
            return service == null ? null : new[] { service };
        }

        public virtual void Register(Type serviceType, Func<object> activator)
        {
            lock (this.activators)
            {
                this.activators[serviceType] = activator;
            }
        }
    }

    public static class DependencyResolverExtensions
    {
        public static T Resolve<T>(this IDependencyResolver resolver)
        {
            return (T)resolver.GetService(typeof(T));
        }
    }
}
