using System;
using System.Linq;
using System.Threading;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.Services;
using CyvaVan.Core.Services.Devices;
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.Sensors.Fans;
using CyvaVan.Tests.Service;
using Xunit;

namespace CyvaVan.Tests.Core
{
    [Collection("Service")]
    public sealed class ServiceConnectionTests : IDisposable
    {
        private readonly IAppCommonServices services;

        /// <summary>
        /// The client's container, bound as the client binds it.
        /// </summary>
        public ServiceConnectionTests(ServiceFixture service)
        {
            ViewModelLocator.Startup(service.Url);
            ViewModelLocator.Container.Bind<IDispatcher>().ToConstant(new TestDispatcher());
            ViewModelLocator.Container.Bind<IAppSettings>().ToConstant(new TestSettings());
            ViewModelLocator.Container.Bind<IStringProvider>().ToConstant(new KeyStrings());
            ViewModelLocator.Container.Bind<DisplayAdapterComponentFactory>().ToConstant(new DisplayAdapterComponentFactory(true));
            this.services = ViewModelLocator.CommonServices;
        }

        [Fact]
        public void TheServicesDevicesFillThePoolOnTheUiThreadAndAFanModeReachesTheCooler()
        {
            bool offUiThread = false;
            this.services.DevicesPool.Devices.CollectionChanged += (sender, e) => offUiThread |= !TestDispatcher.Inside;
            ViewModelLocator.Container.Get<DeviceMonitoringService>();

            ConfigurableAsetekFanSensorViewModel fan = null;
            Assert.True(Until(() => (fan = this.services.DevicesPool.Devices.ToList().OfType<ValvoNiaViewModel>().SelectMany(c => c.Sensors.OfType<ConfigurableAsetekFanSensorViewModel>()).FirstOrDefault(f => f.Value > 0)) != null));
            Assert.True(Until(() => this.services.DevicesPool.Devices.ToList().Any(d => d is CyvaVan.Core.ViewModels.PSU.PowerSupplyUnitViewModel)));
            Assert.False(offUiThread);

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
            ((IDisposable)this.services.DataService).Dispose();
        }

        private static bool Until(Func<bool> condition, int seconds = 15)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            // Readings fill the pool on the connection's threads, through the dispatcher, while
            // the test reads it.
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
