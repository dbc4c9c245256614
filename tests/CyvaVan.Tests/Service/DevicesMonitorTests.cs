/*
 * Runs the devices monitor against the shared service fixture and checks two paths: requests reach
 * the simulated Barbuda unit, and its readings reach a connected client. It also checks that
 * profile switches resend lighting to RGB Pro memory. WithBarbudaUnit builds a kernel from the
 * test module and swaps in only the pro devices component through Resolver. It then connects a
 * client, starts the monitor, waits for the unit's first reading, hands in the request and waits
 * for the expected reading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Dram;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Barbuda;
using CyvaVan.Common.Shared.DataSerialization.Dram;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.ViewModels.BarbudaAntigua.Barbuda;
using CyvaVan.Module.HidDevices.Barbuda.Core;
using CyvaVan.Module.HidDevices.Barbuda.Mocks;
using CyvaVan.Module.ProDevices;
using CyvaVan.Service.Common.Core;
using CyvaVan.Service.Common.Interfaces;
using CyvaVan.Service.Common.Services;
using CyvaVan.Service.Utils.NinjectModules;
using CyvaVan.Tests.Core;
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
        /// <summary>
        /// The simulated unit's instance; its serial is also the mock device's serial and the
        /// bootloader instance's serial.
        /// </summary>
        private static readonly DeviceInstance Unit = new DeviceInstance("0c10", "1b1c", "barbuda");

        private readonly ServiceFixture service;

        public DevicesMonitorTests(ServiceFixture service)
        {
            this.service = service;
        }

        [Fact]
        public async Task ABarbudaRequestReachesTheComponentThatReadsTheUnit()
        {
            // The path code of fan index 0, which the expected reading must carry.
            long fan = BarbudaPathTokenParser.Instance.CreateToken(BarbudaSensorType.Fan, BarbudaFanIndexType.Index0).PathCode;
            var setting = new ConfigurableFanSetting { Sensor = new SensorInstance(Unit, "Fan #1"), FanMode = ConfigurableFanMode.FanModeFixed, Percentage = 60 };

            // Fixed 60 percent is expected to come back as a 16-bit reading of 1500 on that fan.
            await this.WithBarbudaUnit(new BarbudaDevicesEnumeratorMock(), BarbudaAntiguaCommunicationDataHelper.CreateFanCommunicationDataFromSettings(setting, default(BarbudaTempIndexType)), data => data.DeviceInfo == Unit && data.DevicePathToken.PathCode == fan && data.Data.ConvertUInt16FromBytes() == 1500);
        }

        [Fact]
        public async Task TheClientsFirmwareStartPutsABarbudaUnitIntoItsBootloader()
        {
            var devices = new BarbudaDevicesEnumeratorMock();
            var client = new FakeDataService();
            // The view model's firmware start sends its request through the fake data service, and
            // that single sent request is then handed to the monitor.
            new BarbudaDeviceViewModel(Unit, CoreFixtures.Services(client), null).StartFirmwareUpdate();

            // Success is a reading from the bootloader instance with the unit's serial, and the
            // mock must then count one bootloader device.
            await this.WithBarbudaUnit(devices, client.Sent.Single(), data => data.DeviceInfo == new DeviceInstance(BarbudaDeviceDefinition.BootloaderDistinguishInfo, Unit.SerialNumber));
            Assert.Equal(1, devices.BootloaderDevicesCount);
        }

        [Fact]
        public void RgbProMemoryIsSentTheLightingOfEachProfileSwitchedTo()
        {
            var settings = new TestSettings();
            var sent = new SentRequests();
            var initial = new InitialDevicesSettingsMonitor(settings, sent);
            // A device-name reading from an RGB Pro memory module, the input that makes the
            // settings monitor send lighting for the current profile.
            var module = new DeviceCommunicationData(new DeviceInstance("dramled", "1b1c", "m", 0), DramPathTokenParser.Instance.CreateToken(DramSensorType.LED_SENSOR_DEVICE_NAME, DramLedType.RgbPro), ByteDataSerializer.ConvertToBytes("module"));

            foreach (var profile in settings.GetProfiles().Take(2))
            {
                // Each profile switch plus a visit must add exactly one request. SpinUntil polls
                // for up to 5000 ms, and the loop covers only the first two profiles.
                int count = sent.Count;
                settings.CurrentProfile = profile.Id;
                initial.Visit(new[] { module });
                Assert.True(SpinWait.SpinUntil(() => sent.Count == count + 1, 5000));
            }
        }

        /// <summary>
        /// Once the unit's readings reach the clients, hands the request to the monitor as the hub
        /// does, and expects a reading that matches.
        /// </summary>
        private async Task WithBarbudaUnit(BarbudaDevicesEnumeratorMock devices, DeviceCommunicationData request, Func<DeviceCommunicationData, bool> expected)
        {
            // The unit is added, outside its bootloader, before the component that enumerates it
            // is built.
            devices.AddMockDevice(Unit.SerialNumber, false);
            var kernel = new StandardKernel();
            kernel.Load(new TestModule(false, false, 100));
            // The resolver is bound after the module is loaded, so every object comes from the
            // kernel except the pro devices component.
            kernel.Bind<IServiceDependencyResolver>().ToConstant(new Resolver(kernel, new ProDevicesComponent(null, null, new BarbudaDeviceComponent(devices))));

            // The client connects before the monitor starts, so it is listening when readings are
            // pushed.
            using (var client = await ServiceClient.Connect(this.service.Url))
            {
                IDevicesMonitor monitor = kernel.Get<IDevicesMonitor>();
                monitor.Start();
                try
                {
                    // Arrives discards non-matching items while it waits, so the second wait sees
                    // only readings pushed after the unit was first seen.
                    Assert.True(ServiceClient.Arrives(client.Data, d => d.DeviceInfo == Unit));
                    kernel.Get<ICommunicationProvider>().OnControlDataArrived(request);

                    Assert.True(ServiceClient.Arrives(client.Data, expected));
                }
                finally
                {
                    // Stopping in finally keeps the monitor from running on into the next test
                    // that shares the service.
                    monitor.Stop();
                }
            }
        }

        /// <summary>
        /// A monitor that keeps the requests handed to it.
        /// </summary>
        private sealed class SentRequests : List<DeviceCommunicationData>, IDevicesMonitor
        {
            public void Start()
            {
            }

            public void Stop()
            {
            }

            public void SetDevicesPreset()
            {
            }

            /// <summary>
            /// Each request handed over is added to the list, which the profile test counts.
            /// </summary>
            public void OnControllerData(DeviceCommunicationData data) => this.Add(data);

            public void Dispose()
            {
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
                // The cast through object lets the given component be returned as T; every other
                // type comes from the kernel.
                return typeof(T) == typeof(IProDevicesComponent) ? (T)(object)this.proDevices : this.kernel.Get<T>();
            }
        }
    }
}
