// Stands in for Ninject's NinjectModule: a set of bindings that a kernel loads.
namespace Ninject.Modules
{
    public abstract class NinjectModule
    {
        internal IKernel Kernel { get; set; }

        public abstract void Load();

        protected Binding Bind<T>()
        {
            return this.Kernel.Bind(typeof(T));
        }

        protected Binding Bind<T1, T2>()
        {
            return this.Kernel.Bind(typeof(T1), typeof(T2));
        }
    }
}
