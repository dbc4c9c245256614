// Stands in for Ninject's IKernel: the container that the project binds services in and resolves them from.
using System;
using System.Collections.Generic;
using Ninject.Parameters;

namespace Ninject
{
    public interface IKernel
    {
        Binding Bind<T>();

        Binding Bind(params Type[] services);

        /// <summary>
        /// Throws when the type has no single binding and cannot be built as a concrete class.
        /// </summary>
        T Get<T>();

        object Get(Type service, params ConstructorArgument[] arguments);

        /// <summary>
        /// Returns null where Get would find nothing to build.
        /// </summary>
        object TryGet(Type service);

        IEnumerable<object> GetAll(Type service);
    }
}
