/*
 * Runs integration tests against the service that ServiceFixture starts. They belong to the
 * "Service" collection and share its fixture. The first test goes through ViewModelLocator's
 * container as the client does; the second wires a SignalRDataService and a
 * DeviceMonitoringService by hand. Devices arrive on the connection's threads, so every check
 * polls with `Until`, and `Dispose` releases whichever data service the test opened.
 */
using System;
using System.Linq;
using System.Threading;
using CyvaVan.Common.DevicesDefinitions.Common;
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
        private readonly ServiceFixture service;
        /// <summary>
        /// Each test sets this so that `Dispose` can close its connection. If a test fails before
        /// setting it, the null-conditional call skips the dispose.
        /// </summary>
        private IDataService dataService;

        public ServiceConnectionTests(ServiceFixture service)
        {
            this.service = service;
        }

        /// <summary>
        /// The client's container, bound as the client binds it (once: the container is the
        /// program's own).
        /// </summary>
        [Fact]
        public void TheServicesDevicesFillThePoolOnTheUiThreadAndAFanModeReachesTheCooler()
        {
            ViewModelLocator.Startup(this.service.Url);
            // The test dispatcher is bound so that the handler below can tell whether pool changes
            // came through it.
            ViewModelLocator.Container.Bind<IDispatcher>().ToConstant(new TestDispatcher());
            ViewModelLocator.Container.Bind<IAppSettings>().ToConstant(new TestSettings());
            ViewModelLocator.Container.Bind<IStringProvider>().ToConstant(new KeyStrings());
            ViewModelLocator.Container.Bind<DisplayAdapterComponentFactory>().ToConstant(new DisplayAdapterComponentFactory(true));
            IAppCommonServices services = ViewModelLocator.CommonServices;
            this.dataService = services.DataService;
            bool offUiThread = false;
            // The flag turns true if any change to the collection is raised outside the test
            // dispatcher, and it can never turn back.
            services.DevicesPool.Devices.CollectionChanged += (sender, e) => offUiThread |= !TestDispatcher.Inside;
            // The monitoring service is resolved only after the handler is attached, so every
            // change it causes is checked.
            ViewModelLocator.Container.Get<DeviceMonitoringService>();

            ConfigurableAsetekFanSensorViewModel fan = null;
            // A fan with a value above zero has reported a reading. `ToList` copies the pool while
            // it may still be changing, and `Try` treats a failed copy as "not yet".
            Assert.True(Until(() => (fan = services.DevicesPool.Devices.ToList().OfType<ValvoNiaViewModel>().SelectMany(c => c.Sensors.OfType<ConfigurableAsetekFanSensorViewModel>()).FirstOrDefault(f => f.Value > 0)) != null));
            Assert.True(Until(() => services.DevicesPool.Devices.ToList().Any(d => d is CyvaVan.Core.ViewModels.PSU.PowerSupplyUnitViewModel)));
            Assert.False(offUiThread);

            // Other tests of the collection may have left this cooler at full speed: then the
            // change shown is to Quiet.
            double before = fan.Value;
            SetMode(fan, before < 2000 ? ConfigurableFanMode.Max : ConfigurableFanMode.Quiet);
            // The check passes on any change of speed, whichever mode was sent.
            Assert.True(Until(() => fan.Value != before));
        }

        /// <summary>
        /// Each profile's saved fan mode reaches the cooler when the user picks the profile.
        /// </summary>
        [Fact]
        public void AProfileSwitchGivesTheCoolerTheNewProfilesFanMode()
        {
            var cooler = new DeviceInstance("0c03", "1b1c", "mock1");
            this.dataService = new SignalRDataService(this.service.Url, new TestDispatcher());
            // The settings are built over the fixture's store and this connection, so profile and
            // fan settings go through the service.
            IAppCommonServices client = CoreFixtures.Services(this.dataService, new TestSettings(this.service.Store, this.dataService));
            // The monitoring service is only constructed; the wait below is for it to put the
            // "mock1" cooler into the pool.
            new DeviceMonitoringService(this.dataService, client.DevicesPool, new ViewModelFactory(client, new SensorViewModelFactory(client)), new DisplayAdapterComponentFactory(true), client);
            var quiet = new ProfileViewModel(new ProfileSettings { Id = "quiet" }, client);
            var max = new ProfileViewModel(new ProfileSettings { Id = "max" }, client);
            ConfigurableAsetekFanSensorViewModel fan = null;
            Assert.True(Until(() => (fan = client.DevicesPool.Devices.ToList().OfType<ValvoNiaViewModel>().Where(c => c.InstanceKey == cooler).SelectMany(c => c.Sensors.OfType<ConfigurableAsetekFanSensorViewModel>()).FirstOrDefault()) != null));

            // Each profile is selected before its mode is saved, so "quiet" keeps Quiet and "max"
            // keeps Max.
            quiet.ClickCommand.Execute(null);
            SetMode(fan, ConfigurableFanMode.Quiet);
            max.ClickCommand.Execute(null);
            SetMode(fan, ConfigurableFanMode.Max);
            // On this cooler Max reads 2000 and Quiet reads 700.
            Assert.True(Until(() => fan.Value == 2000));

            // These switches save nothing more, so each speed can only come from the mode that the
            // profile kept.
            quiet.ClickCommand.Execute(null);
            Assert.True(Until(() => fan.Value == 700));
            max.ClickCommand.Execute(null);
            Assert.True(Until(() => fan.Value == 2000));
        }

        private static void SetMode(ConfigurableAsetekFanSensorViewModel fan, ConfigurableFanMode mode)
        {
            fan.ResetDialogData();
            fan.DialogFanMode = mode;
            fan.SaveWithNotification();
        }

        public void Dispose()
        {
            (this.dataService as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Polls every 100 ms for up to `seconds` (15 by default). It returns false on timeout, so
        /// the caller's `Assert.True` fails instead of the test hanging.
        /// </summary>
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

        /// <summary>
        /// An ArgumentException or InvalidOperationException, such as from a collection changed
        /// while `ToList` copies it, counts as "not yet". Any other exception ends the test.
        /// </summary>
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
