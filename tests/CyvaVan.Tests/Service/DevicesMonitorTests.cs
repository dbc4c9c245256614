using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Barbuda;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Module.HidDevices.Barbuda.Core;
using CyvaVan.Module.HidDevices.Barbuda.Mocks;
using CyvaVan.Module.ProDevices;
using CyvaVan.Service.Common.Core;
using CyvaVan.Service.Common.Interfaces;
using CyvaVan.Service.Utils.NinjectModules;
using Ninject;
using Xunit;

namespace CyvaVan.Tests.Service
{
    /// <summary>
    /// A devices monitor built as the start builds it, in test mode, its pro devices holding a
    /// simulated Barbuda unit. Its readings reach the clients of the collection's service.
    /// </summary>
    [Collection("Service")]
    public class DevicesMonitorTests
    {
        private readonly ServiceFixture service;

        public DevicesMonitorTests(ServiceFixture service)
        {
            this.service = service;
        }

        [Fact]
        public async Task ABarbudaRequestReachesTheComponentThatReadsTheUnit()
        {
            var unit = new DeviceInstance("0c10", "1b1c", "barbuda");
            var devices = new BarbudaDevicesEnumeratorMock();
            devices.AddMockDevice(unit.SerialNumber, false);
            var kernel = new StandardKernel();
            kernel.Load(new TestModule(false, false, 100));
            kernel.Bind<IServiceDependencyResolver>().ToConstant(new Resolver(kernel, new ProDevicesComponent(null, null, new BarbudaDeviceComponent(devices))));
            long fan = BarbudaPathTokenParser.Instance.CreateToken(BarbudaSensorType.Fan, BarbudaFanIndexType.Index0).PathCode;
            var setting = new ConfigurableFanSetting { Sensor = new SensorInstance(unit, "Fan #1"), FanMode = ConfigurableFanMode.FanModeFixed, Percentage = 60 };

            using (var client = await ServiceClient.Connect(this.service.Url))
            {
                IDevicesMonitor monitor = kernel.Get<IDevicesMonitor>();
                monitor.Start();
                try
                {
                    Assert.True(ServiceClient.Arrives(client.Data, d => d.DeviceInfo == unit));
                    kernel.Get<ICommunicationProvider>().OnControlDataArrived(BarbudaAntiguaCommunicationDataHelper.CreateFanCommunicationDataFromSettings(setting, default(BarbudaTempIndexType)));

                    Assert.True(ServiceClient.Arrives(client.Data, d => d.DeviceInfo == unit && d.DevicePathToken.PathCode == fan && d.Data.ConvertUInt16FromBytes() == 1500));
                }
                finally
                {
                    monitor.Stop();
                }
            }
        }

        /// <summary>
        /// The kernel's objects, but the given pro devices' component.
        /// </summary>
        private sealed class Resolver : IServiceDependencyResolver
        {
            private readonly IKernel kernel;
            private readonly IProDevicesComponent proDevices;

            public Resolver(IKernel kernel, IProDevicesComponent proDevices)
            {
                this.kernel = kernel;
                this.proDevices = proDevices;
            }

            public T Resolve<T>()
            {
                return typeof(T) == typeof(IProDevicesComponent) ? (T)(object)this.proDevices : this.kernel.Get<T>();
            }
        }
    }
}
