using System;
using System.Linq;
using System.Threading;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.Services;
using CyvaVan.Core.Services.Devices;
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using CyvaVan.Core.ViewModels.Sensors.Fans;
using CyvaVan.Tests.Service;
using Xunit;

namespace CyvaVan.Tests.Core
{
    [Collection("Service")]
    public sealed class ServiceConnectionTests : IDisposable
    {
        private readonly SignalRDataService dataService;
        private readonly IAppCommonServices services;

        public ServiceConnectionTests(ServiceFixture service)
        {
            this.dataService = new SignalRDataService(service.Url);
            this.services = CoreFixtures.Services(this.dataService);
        }

        [Fact]
        public void TheServicesDevicesFillThePoolAndAFanModeReachesTheCooler()
        {
            // Without the test runner's context, readings reach the pool on the connection's own
            // threads, as they reach the client's UI thread there.
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            new DeviceMonitoringService(this.dataService, this.services.DevicesPool, new ViewModelFactory(this.services, new SensorViewModelFactory(this.services)), new DisplayAdapterComponentFactory(true), this.services);
            SynchronizationContext.SetSynchronizationContext(previous);

            ConfigurableAsetekFanSensorViewModel fan = null;
            Assert.True(Until(() => (fan = this.services.DevicesPool.Devices.ToList().OfType<ValvoNiaViewModel>().SelectMany(c => c.Sensors.OfType<ConfigurableAsetekFanSensorViewModel>()).FirstOrDefault(f => f.Value > 0)) != null));
            Assert.True(Until(() => this.services.DevicesPool.Devices.ToList().Any(d => d is CyvaVan.Core.ViewModels.PSU.PowerSupplyUnitViewModel)));

            // Other tests of the collection may have left this cooler at full speed: then the
            // change shown is to Quiet.
            double before = fan.Value;
            SetMode(fan, before < 2000 ? ConfigurableFanMode.Max : ConfigurableFanMode.Quiet);
            Assert.True(Until(() => fan.Value != before));
        }

        private static void SetMode(ConfigurableAsetekFanSensorViewModel fan, ConfigurableFanMode mode)
        {
            fan.ResetDialogData();
            fan.DialogFanMode = mode;
            fan.SaveWithNotification();
        }

        public void Dispose()
        {
            this.dataService.Dispose();
        }

        private static bool Until(Func<bool> condition, int seconds = 15)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            // Readings fill the pool on the connection's threads while the test reads it.
            while (!Try(condition))
            {
                if (DateTime.UtcNow > end)
                {
                    return false;
                }

                Thread.Sleep(100);
            }

            return true;
        }

        private static bool Try(Func<bool> condition)
        {
            try
            {
                return condition();
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }
    }
}
