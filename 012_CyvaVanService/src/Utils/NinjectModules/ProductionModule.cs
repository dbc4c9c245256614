/*
 * Binds each device component interface to its real implementation. This completes the shared
 * bindings of CyvaVanModule for a normal run.
 */
using CyvaVan.Devices.Zalvivo.Factories;
using CyvaVan.Module.ValvoNia;
using CyvaVan.Module.Dram;
using CyvaVan.Module.HidDevices;
using CyvaVan.Service.Common.Components;
using CyvaVan.Module.CpuId;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Module.ProDevices;

namespace CyvaVan.Service.Utils.NinjectModules
{
    public class ProductionModule : CyvaVanModule
    {
        public ProductionModule(int pause) : base(pause)
        {
        }

        /// <summary>
        /// These bindings use Ninject's default transient scope, so each resolution builds a new
        /// component.
        /// </summary>
        protected override void DoLoadDependencies()
        {
            Bind<IZalvivoFactory>().To<ZalvivoDeviceFactory>();
            Bind<IValvoNiaComponent>().To<ValvoNiaComponent>();
            Bind<IHidDeviceComponent>().To<HidDevicesComponent>();
            Bind<IProDevicesComponent>().To<ProDevicesComponent>();
            Bind<ICpuIdComponent>().To<CpuIdComponent>();
            Bind<IDramComponent>().To<DramComponent>();

            // The test module binds this component as well, since the monitor resolves it.
            Bind<IClientSpecificDevicesComponent>().To<ClientSpecificDevicesComponent>();
        }
    }
}
