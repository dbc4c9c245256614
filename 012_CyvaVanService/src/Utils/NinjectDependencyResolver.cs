/*
 * Lets SignalR resolve its services from a Ninject kernel first. Anything the kernel cannot supply
 * falls back to SignalR's own default resolver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNet.SignalR;
using Ninject;

namespace CyvaVan.Service.Utils
{
    /// <summary>
    /// Ninject based dependency resolver for SignalR
    /// </summary>
    public class NinjectDependencyResolver : DefaultDependencyResolver
    {
        private readonly IKernel container;

        public IKernel Container
        {
            get { return container; }
        }

        public NinjectDependencyResolver(IKernel kernel)
        {
            container = kernel;
        }

        public override object GetService(Type serviceType)
        {
            // TryGet gives null when the kernel has no usable binding, and that null passes the
            // request to the default registrations.
            return Container.TryGet(serviceType) ?? base.GetService(serviceType);
        }

        public override void Register(Type serviceType, Func<object> activator)
        {
            // Without a kernel, registrations stay with the default resolver. With one, SignalR's
            // factory becomes a Ninject binding, and every resolution calls the activator.
            if (Container == null)
            {
                base.Register(serviceType, activator);
            }
            else
            {
                Container.Bind(serviceType).ToMethod(ctx => activator());
            }
        }

        public override IEnumerable<object> GetServices(Type serviceType)
        {
            // Kernel instances come first, then the default ones. A null from the base counts as
            // an empty list.
            return Container.GetAll(serviceType).Concat(base.GetServices(serviceType) ?? Enumerable.Empty<object>());
        }
    }
}
