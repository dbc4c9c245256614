/*
 * Supplies simulated device components in place of real hardware. The mocks are made when the
 * module is constructed and are bound as constants, so every resolution returns the same instance;
 * ZalvivoFactory exposes the very factory the service uses. The constructor flags decide which
 * fake devices are added when Ninject loads the module: all kinds, a single Zalvivo device, or
 * none. Pro devices and client-specific devices keep their real components.
 */
using CyvaVan.Devices.Zalvivo.Factories;
using CyvaVan.Module.ValvoNia;
using CyvaVan.Module.ValvoNia.Mocks;
using CyvaVan.Module.CpuId.Mocks;
using CyvaVan.Module.Dram.Mocks;
using CyvaVan.Module.HidDevices;
using CyvaVan.Module.HidDevices.Coolit;
using CyvaVan.Module.HidDevices.Mocks;
using CyvaVan.Service.Common.Components;
using CyvaVan.Module.CpuId;
using CyvaVan.Module.Dram;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Module.HidDevices.Robbins;
using CyvaVan.Module.HidDevices.HXPowerSupplyUnit;
using CyvaVan.Module.ProDevices;

namespace CyvaVan.Service.Utils.NinjectModules
{
    public class TestModule : CyvaVanModule
    {
        private readonly bool isSetDevices;
        private readonly bool isAllDevices;

        /// <summary>
        /// The mocks are created with the module so devices can be added before they are bound and
        /// later through ZalvivoFactory.
        /// </summary>
        private readonly ZalvivoMockFactory zalvivoFactory = new ZalvivoMockFactory();
        private readonly ValvoNiaComponentMock asetekComponent = new ValvoNiaComponentMock();
        private readonly HidDeviceComponentMock hidComponent = new HidDeviceComponentMock();
        private readonly CpuIdComponentMock cpuIdComponent = new CpuIdComponentMock();
        private readonly DramComponentMock dramComponent = new DramComponentMock();

        /// <summary>
        /// pause is forwarded to CyvaVanModule for the devices monitor.
        /// </summary>
        public TestModule(bool setTestDevice, bool allDevices, int pause) : base(pause)
        {
            this.isSetDevices = setTestDevice;
            this.isAllDevices = allDevices;
        }

        public ZalvivoMockFactory ZalvivoFactory
        {
            get { return zalvivoFactory; }
        }

        protected override void DoLoadDependencies()
        {
            // isAllDevices is checked first, so with both flags set the full device set wins. With
            // neither flag set, the mocks start empty.
            if (isAllDevices)
            {
                this.SetupAllTestDevices();
            }
            else if (isSetDevices)
            {
                this.SetupTestDevices();
            }

            // The fake devices are added before these bindings. ToConstant makes Ninject hand out
            // these exact instances and never build new ones.
            Bind<IZalvivoFactory>().ToConstant(zalvivoFactory);
            Bind<IValvoNiaComponent>().ToConstant(asetekComponent);
            Bind<IHidDeviceComponent>().ToConstant(hidComponent);
            Bind<ICpuIdComponent>().ToConstant(cpuIdComponent);
            Bind<IDramComponent>().ToConstant(dramComponent);

            // The monitor resolves these in test mode too. No simulated pro devices exist, so the
            // component finds the attached ones (none on a host without them); the client-specific
            // devices come from the connected clients.
            Bind<IProDevicesComponent>().To<ProDevicesComponent>();
            Bind<IClientSpecificDevicesComponent>().To<ClientSpecificDevicesComponent>();
        }
        
        /// <summary>
        /// Adds three devices through each of the two ValvoNia mock methods and four Zalvivo
        /// devices. It then adds HX, Robbins and one Coolit device per listed model, and switches
        /// on the CPUID and DRAM mocks.
        /// </summary>
        private void SetupAllTestDevices()
        {
            asetekComponent.AddFakeDevices(3);
            asetekComponent.AddFakeDevices_v2(3);
            
            zalvivoFactory.EnumeratorInstance.AddZalvivoDevices(4);

            hidComponent.AddFakeHXPowerSupplyUnit(5);
            hidComponent.AddFakeRobbinsDevice();
            hidComponent.AddFakeCoolitDevices(new[] { CoolitModel.BG1, CoolitModel.C100_Pump, CoolitModel.H100A, CoolitModel.H1O_2014, CoolitModel.H2A, CoolitModel.Hydro_Pro, CoolitModel.PH2 });

            cpuIdComponent.Enabled = true;
            dramComponent.Enabled = true;
        }

        /// <summary>
        /// Minimal setup: one Zalvivo device and no other simulated devices.
        /// </summary>
        private void SetupTestDevices()
        {
            zalvivoFactory.EnumeratorInstance.AddZalvivoDevices(1);
        }
    }
}
