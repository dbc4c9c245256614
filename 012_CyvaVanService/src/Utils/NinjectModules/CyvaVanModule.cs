/*
 * Holds the Ninject bindings shared by the production and test setups: communication providers,
 * settings stores, groups, the initial-settings monitor, the logging configurator and the devices
 * monitor. Load registers these and then calls DoLoadDependencies, through which a subclass adds
 * the device components that differ between setups.
 */
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Module.ProDevices;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Service.Common.Core;
using CyvaVan.Service.Common.Interfaces;
using CyvaVan.Service.Common.Logger;
using CyvaVan.Service.Common.Services;
using CyvaVan.Service.Service;
using Ninject.Modules;
using CyvaVan.Module.ValvoNia.AsetekPro;
using CyvaVan.Common.Shared.Logger;

namespace CyvaVan.Service.Utils.NinjectModules
{
    public abstract class CyvaVanModule : NinjectModule
    {
        /// <summary>
        /// Handed to the DevicesMonitor constructor as its argument named pause.
        /// </summary>
        private readonly int pause;
        public CyvaVanModule(int pause)
        {
            this.pause = pause;
        }

        public override void Load()
        {
            // Singleton scope means every consumer resolved from this kernel shares one provider
            // and its events.
            Bind<ICommunicationProvider>().To<SignalRCommunicationProvider>().InSingletonScope();
            Bind<IProDeviceCommunicationProvider>().To<ProDeviceCommunicationProvider>();
            Bind<IValvoNiaProCommunicationProvider>().To<ValvoNiaProCommunicationProvider>();
            Bind<ISettingsCollection>().To<AppSettingsCollection>();
            Bind<IKeyValueStore>().To<AppSettingsStore>();
            Bind<IKeyValueStoreFactory>().To<KeyValueStoreFactory>();
            // Both interfaces share the singleton binding, so they resolve to the same
            // ReadableSettings instance.
            Bind<IReadableSettings, IContainsDebugLoggingSettings>().To<ReadableSettings>().InSingletonScope();
            Bind<IGroupsService>().To<GroupsService>().InSingletonScope();
            Bind<IInitialDevicesSettingsMonitor>().To<InitialDevicesSettingsMonitor>().InSingletonScope();
            Bind<NLogConfigurator>().To<ServiceNLogConfigurator>();

            Bind<IDevicesMonitor>().To<DevicesMonitor>().InSingletonScope().WithConstructorArgument("pause", pause);

            // Called last, after the shared bindings are in place.
            DoLoadDependencies();
        }

        protected abstract void DoLoadDependencies();
    }
}
