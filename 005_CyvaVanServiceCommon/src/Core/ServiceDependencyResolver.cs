/*
 * Resolves services by type by asking the Ninject kernel handed to the constructor for an instance
 * of that type.
 */
using Ninject;

namespace CyvaVan.Service.Common.Core
{
    public class ServiceDependencyResolver : IServiceDependencyResolver
    {
        private readonly IKernel kernel;

        public ServiceDependencyResolver(IKernel kernel)
        {
            this.kernel = kernel;
        }

        public T Resolve<T>()
        {
            return kernel.Get<T>();
        }
    }
}
