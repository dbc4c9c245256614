// Stands in for Ninject's StandardKernel: bindings, constructor injection and implicit self-binding of concrete classes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ninject.Modules;
using Ninject.Parameters;

namespace Ninject
{
    /// <summary>
    /// Keeps bindings in one list under one lock. Get uses the one binding of a service, builds an
    /// unbound concrete class by constructor injection, and otherwise throws, while TryGet returns
    /// null.
    /// </summary>
    public class StandardKernel : IKernel
    {
        private static readonly ConstructorArgument[] NoArguments = new ConstructorArgument[0];

        /// <summary>
        /// Also the lock of every bind and resolve, so a singleton is built once across threads.
        /// </summary>
        private readonly List<Binding> bindings = new List<Binding>();

        public void Load(NinjectModule module)
        {
            module.Kernel = this;
            module.Load();
        }

        public Binding Bind<T>()
        {
            return this.Bind(typeof(T));
        }

        public Binding Bind(params Type[] services)
        {
            var binding = new Binding(this, services);
            lock (this.bindings)
            {
                this.bindings.Add(binding);
            }

            return binding;
        }

        public T Get<T>()
        {
            return (T)this.Get(typeof(T));
        }

        public object Get(Type service, params ConstructorArgument[] arguments)
        {
            return this.Resolve(service, arguments, true);
        }

        public object TryGet(Type service)
        {
            return this.Resolve(service, NoArguments, false);
        }

        public IEnumerable<object> GetAll(Type service)
        {
            lock (this.bindings)
            {
                return this.bindings.Where(b => b.Services.Contains(service)).Select(b => b.Activate(NoArguments)).ToList();
            }
        }

        /// <summary>
        /// Builds the type through its public constructor with the most parameters that can all be
        /// given: by a named argument, a binding, or as a concrete class. Returns null when none
        /// can and the caller does not require the object.
        /// </summary>
        internal object Create(Type type, ConstructorArgument[] arguments, bool required)
        {
            ConstructorInfo constructor = type.GetConstructors()
                .Where(c => c.GetParameters().All(p => arguments.Any(a => a.Name == p.Name) || this.CanResolve(p.ParameterType)))
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault();
            if (constructor == null && required)
            {
                throw new InvalidOperationException("No constructor of " + type + " has parameters that can all be resolved.");
            }

            if (constructor == null)
            {
                return null;
            }

            object[] values = constructor.GetParameters()
                .Select(p => arguments.FirstOrDefault(a => a.Name == p.Name) is ConstructorArgument argument ? argument.Value : this.Get(p.ParameterType))
                .ToArray();
            return constructor.Invoke(values);
        }

        private object Resolve(Type service, ConstructorArgument[] arguments, bool required)
        {
            lock (this.bindings)
            {
                List<Binding> matches = this.bindings.Where(b => b.Services.Contains(service)).ToList();
                if (matches.Count == 1)
                {
                    return matches[0].Activate(arguments);
                }

                if (matches.Count == 0 && IsConcrete(service))
                {
                    return this.Create(service, arguments, required);
                }

                if (required)
                {
                    // This stub throws InvalidOperationException where Ninject throws its
                    // ActivationException.
                    throw new InvalidOperationException(matches.Count + " bindings found for " + service + "; one is needed.");
                }

                return null;
            }
        }

        private bool CanResolve(Type type)
        {
            return IsConcrete(type) || this.bindings.Any(b => b.Services.Contains(type));
        }

        private static bool IsConcrete(Type type)
        {
            return type.IsClass && !type.IsAbstract && type != typeof(string);
        }
    }
}
