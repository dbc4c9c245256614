using CyvaVan.Core.ViewModels;
using Ninject;

namespace CyvaVan.Core.Services
{
    /// <summary>
    /// Resolves each service from the container when it is first asked for, because the client
    /// binds its navigation and dialog services only after ViewModelLocator.Startup.
    /// </summary>
    public class AppCommonServices : IAppCommonServices
    {
        private readonly IKernel kernel;

        public AppCommonServices(IKernel kernel)
        {
            this.kernel = kernel;
        }

        public IAppSettings AppSettings => this.Get<IAppSettings>();

        public IDataService DataService => this.Get<IDataService>();

        public DeviceViewModelsPool DevicesPool => this.Get<DeviceViewModelsPool>();

        public IModalDialogService DialogService => this.Get<IModalDialogService>();

        public INavigationService Navigation => this.Get<INavigationService>();

        public IStringProvider StringProvider => this.Get<IStringProvider>();

        public IUtilService Utils => this.Get<IUtilService>();

        /// <summary>
        /// Null for a service nothing is bound to, such as the dialogs when no window is shown.
        /// </summary>
        private T Get<T>() where T : class
        {
            return this.kernel.TryGet(typeof(T)) as T;
        }
    }
}
