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
            new DeviceMonitoringService(this.dataService, this.services.DevicesPool, new ViewModelFactory(this.services, new SensorViewModelFactory(this.services)), new DisplayAdapterComponentFactory(true), this.services);

            ConfigurableAsetekFanSensorViewModel fan = null;
            Assert.True(Until(() => (fan = this.services.DevicesPool.Devices.ToList().OfType<ValvoNiaViewModel>().SelectMany(c => c.Sensors.OfType<ConfigurableAsetekFanSensorViewModel>()).FirstOrDefault(f => f.Value > 0)) != null));
            Assert.Contains(this.services.DevicesPool.Devices.ToList(), d => d is CyvaVan.Core.ViewModels.PSU.PowerSupplyUnitViewModel);

            fan.ResetDialogData();
            fan.DialogFanMode = ConfigurableFanMode.Max;
            fan.SaveWithNotification();

            double before = fan.Value;
            Assert.True(Until(() => fan.Value > before));
        }

        public void Dispose()
        {
            this.dataService.Dispose();
        }

        private static bool Until(Func<bool> condition, int seconds = 15)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end)
                {
                    return false;
                }

                Thread.Sleep(100);
            }

            return true;
        }
    }
}
