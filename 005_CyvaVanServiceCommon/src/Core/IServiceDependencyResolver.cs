/*
 * Returns an object for a requested type; callers name only the type.
 */
namespace CyvaVan.Service.Common.Core
{
    public interface IServiceDependencyResolver
    {
        T Resolve<T>();
    }
}
