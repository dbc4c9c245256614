// Stands in for Ninject's binding syntax: what a service is built from, its scope and its constructor arguments.
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject.Activation;
using Ninject.Parameters;

namespace Ninject
{
    public class Binding
    {
        private readonly StandardKernel kernel;
        private readonly List<ConstructorArgument> arguments = new List<ConstructorArgument>();
        private Type implementation;
        private Func<IContext, object> method;
        private bool singleton;
        private object instance;

        internal Binding(StandardKernel kernel, Type[] services)
        {
            this.kernel = kernel;
            this.Services = services;
        }

        internal Type[] Services { get; }

        public Binding To<T>()
        {
            this.implementation = typeof(T);
            return this;
        }

        public Binding ToSelf()
        {
            this.implementation = this.Services[0];
            return this;
        }

        public Binding ToConstant(object value)
        {
            return this.ToMethod(context => value);
        }

        public Binding ToMethod(Func<IContext, object> method)
        {
            this.method = method;
            return this;
        }

        /// <summary>
        /// One instance per binding, so every service of the binding gets the same object.
        /// </summary>
        public Binding InSingletonScope()
        {
            this.singleton = true;
            return this;
        }

        public Binding WithConstructorArgument(string name, object value)
        {
            this.arguments.Add(new ConstructorArgument(name, value));
            return this;
        }

        /// <summary>
        /// Arguments given to the request take precedence over the binding's own.
        /// </summary>
        internal object Activate(ConstructorArgument[] requestArguments)
        {
            if (this.singleton && this.instance != null)
            {
                return this.instance;
            }

            object result = this.method != null
                ? this.method(new Context())
                : this.kernel.Create(this.implementation, requestArguments.Concat(this.arguments).ToArray(), true);
            if (this.singleton)
            {
                this.instance = result;
            }

            return result;
        }

        private class Context : IContext
        {
        }
    }
}
