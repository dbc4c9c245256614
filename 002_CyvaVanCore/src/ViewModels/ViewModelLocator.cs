using CyvaVan.Common.Shared.Communication;
using CyvaVan.Core.Services;
using CyvaVan.Core.Services.Devices;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using Ninject;

namespace CyvaVan.Core.ViewModels
{
    /// <summary>
    /// The client's container, which every view model can reach.
    /// </summary>
    public static class ViewModelLocator
    {
        public static IKernel Container { get; } = new StandardKernel();

        public static IAppCommonServices CommonServices => Container.Get<IAppCommonServices>();

        /// <summary>
        /// Binds the core's services; the service is reached at the given URL, or at its default
        /// one. Nothing connects before DeviceMonitoringService is resolved; the data service is
        /// made then too, with the dispatcher the client binds after this.
        /// </summary>
        public static void Startup(string serviceUrl = null)
        {
            Container.Bind<IAppCommonServices>().ToConstant(new AppCommonServices(Container));
            Container.Bind<IDataService>().ToMethod(context => new SignalRDataService(serviceUrl ?? CommunicationDefinitions.ServiceUrl, Container.TryGet(typeof(IDispatcher)) as IDispatcher)).InSingletonScope();
            Container.Bind<DeviceViewModelsPool>().ToSelf().InSingletonScope();
            Container.Bind<SensorViewModelFactory>().ToSelf().InSingletonScope();
            Container.Bind<ViewModelFactory>().ToSelf().InSingletonScope();
            Container.Bind<DeviceMonitoringService>().ToSelf().InSingletonScope();
        }
    }
}
