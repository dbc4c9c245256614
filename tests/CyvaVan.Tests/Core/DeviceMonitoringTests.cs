/*
 * Tests how DeviceMonitoringService turns readings and device changes, pushed through a
 * FakeDataService, into view models in the pool. The constructor wires a monitoring service onto
 * the shared fakes and keeps no reference to it. Each test then builds readings with
 * DeviceCommunicationDataFactory and a device family's path token parser, pushes them, and
 * inspects the pool. It checks which view model type appears, sensor values and minimums, sensor
 * names, titles, removal, banning and unknown devices. xUnit makes a new instance for each test,
 * so every test gets its own fake and pool.
 */
using System.Linq;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Coolit;
using CyvaVan.Common.DevicesDefinitions.QuareViaCase;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Coolit;
using CyvaVan.Common.Shared.DataSerialization.QuareViaCase;
using CyvaVan.Common.Shared.DataSerialization.ValvoNia;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.Services;
using CyvaVan.Core.Services.Devices;
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.Coolit;
using CyvaVan.Core.ViewModels.QuareViaCase;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using CyvaVan.Core.ViewModels.Sensors.Fans;
using CyvaVan.Module.CpuId.Mocks;
using CyvaVan.Tests.CpuId;
using Xunit;

namespace CyvaVan.Tests.Core
{
    public class DeviceMonitoringTests
    {
        /// <summary>
        /// Shared device identities: the tests below build Cooler's readings with the ValvoNia
        /// parser and Coolit's with the Coolit parser.
        /// </summary>
        private static readonly DeviceInstance Cooler = new DeviceInstance("0c08", "1b1c", "cooler1");
        private static readonly DeviceInstance Coolit = new DeviceInstance("0c0462", "1b1c", "0");

        private readonly FakeDataService data = new FakeDataService();
        private readonly IAppCommonServices services;
        private readonly DeviceViewModelsPool pool;

        public DeviceMonitoringTests()
        {
            this.services = CoreFixtures.Services(this.data);
            this.pool = this.services.DevicesPool;
            // Nothing keeps a reference to it or calls a start method, so these tests rely on its
            // constructor subscribing to the fake's streams.
            new DeviceMonitoringService(this.data, this.pool, new ViewModelFactory(this.services, new SensorViewModelFactory(this.services)), new DisplayAdapterComponentFactory(true), this.services);
        }

        [Fact]
        public void ReadingsOfANewDeviceBringItsViewModelWithSensorsShowingThem()
        {
            var cooler = new DeviceCommunicationDataFactory(Cooler, ValvoNiaPathTokenParser.Instance);
            // Worked case: two temperatures, 35.5 then 36.5, around a fan reading; the sensor's
            // Value must follow the latest, 36.5, while MinValue keeps the lowest seen, 35.5.
            this.data.DataSubject.OnNext(cooler.CreateData(35.5f, ValvoNiaSensorType.Temperature));
            this.data.DataSubject.OnNext(cooler.CreateData((ushort)1200, ValvoNiaSensorType.FanRpm));
            this.data.DataSubject.OnNext(cooler.CreateData(36.5f, ValvoNiaSensorType.Temperature));

            // Single also checks that three readings from one device made one view model, not one
            // per reading.
            var device = Assert.IsType<ValvoNiaViewModel>(this.pool.Devices.Single());
            Assert.Equal(36.5, device.TemperatureSensor.Value);
            Assert.Equal(35.5, device.TemperatureSensor.MinValue);
            // The ushort 1200 sent as FanRpm must appear as the Value of the only
            // ConfigurableAsetekFanSensorViewModel.
            Assert.Equal(1200, device.Sensors.OfType<ConfigurableAsetekFanSensorViewModel>().Single().Value);
        }

        [Fact]
        public void CoolitReadingsMakeTheModelsSensorsUnderTheServicesNames()
        {
            var coolit = new DeviceCommunicationDataFactory(Coolit, CoolitPathTokenParser.Instance);
            // The temperature is on Port1 and the fan on Port0, and the test expects the names
            // "Temp #2" then "Fan #1": the shown number is one above the port, and sensors keep
            // the order in which their readings arrived.
            this.data.DataSubject.OnNext(coolit.CreateData(31.0, CoolitSensorType.Temperature, CoolitSensorAddress.Port1));
            this.data.DataSubject.OnNext(coolit.CreateData(900, CoolitSensorType.Fan, CoolitSensorAddress.Port0));

            var device = Assert.IsType<CoolitCoolerViewModel>(this.pool.Devices.Single());
            var sensors = device.Sensors.Cast<ISensorViewModel>().ToList();
            Assert.Equal(new[] { "Temp #2", "Fan #1" }, sensors.Select(s => s.InstanceKey.OriginalName));
            Assert.Equal(31.0, ((TempOrCurrentSensorViewModel)sensors[0]).Value);
            Assert.Equal(900, ((CoolitFanSensorViewModel)sensors[1]).Value);
        }

        [Fact]
        public void ADeviceInThePoolIsTitledWithTheTextOfItsKey()
        {
            // A second services object with the Texts provider and its own pool. Its monitoring
            // service listens to the same fake, so the reading also reaches this class's pool, but
            // only services.DevicesPool is checked.
            var services = CoreFixtures.Services(this.data, strings: new Texts());
            new DeviceMonitoringService(this.data, services.DevicesPool, new ViewModelFactory(services, new SensorViewModelFactory(services)), new DisplayAdapterComponentFactory(true), services);
            this.data.DataSubject.OnNext(new DeviceCommunicationDataFactory(Coolit, CoolitPathTokenParser.Instance).CreateData(900, CoolitSensorType.Fan, CoolitSensorAddress.Port0));

            // Texts gives "text of " plus the key, so the title must be looked up by the key
            // CoolitCooler.Title rather than set as plain text.
            Assert.Equal("text of CoolitCooler.Title", services.DevicesPool.Devices.Single().Title);
        }

        [Fact]
        public void TheCasesCoolerShowsTheBoardsCpuTemperatureInWholeDegrees()
        {
            // A case device with an empty RGB reading and a cooler with product id 0c0450 arrive
            // first; the assertion below expects that cooler to be reached as the case view
            // model's Growler.
            this.data.DataSubject.OnNext(new DeviceCommunicationDataFactory(new DeviceInstance("onecase", "1b1c", string.Empty), QuareViaCasePathTokenParser.Instance).CreateData(string.Empty, QuareViaCaseSensorType.RGB));
            this.data.DataSubject.OnNext(new DeviceCommunicationDataFactory(new DeviceInstance("0c0450", "1b1c", "0"), CoolitPathTokenParser.Instance).CreateData(900, CoolitSensorType.Fan, CoolitSensorAddress.Port0));
            var board = new RecordingVisitor();
            // The CPU-ID mock with Enabled set visits the recording visitor, and the readings of
            // the first entry in Visits are then pushed as if they came from the service.
            new CpuIdComponentMock { Enabled = true }.Accept(board);
            board.Visits[0].ToList().ForEach(this.data.DataSubject.OnNext);

            var cooler = this.pool.Devices.OfType<QuareViaViewModel>().Single().Growler;
            // Picks the board reading whose data is named "Temp #1" and reads its float; the
            // length check short-circuits, so data of four bytes or fewer is never parsed. The
            // cooler's sensor must hold the value cut to a whole number, so 41.7 would show as 41.
            float temperature = board.Visits[0].Single(d => d.Data.Length > sizeof(float) && d.Data.ConvertNameFromBytes<float>() == "Temp #1").Data.ConvertFloatFromBytes();
            Assert.Equal((int)temperature, cooler.Sensors.OfType<TempOrCurrentSensorViewModel>().Single().Value);
        }

        [Fact]
        public void AReportedRemovalTakesTheDeviceOutAndItsNextReadingBringsANewOne()
        {
            var reading = new DeviceCommunicationDataFactory(Cooler, ValvoNiaPathTokenParser.Instance).CreateData(30f, ValvoNiaSensorType.Temperature);
            this.data.DataSubject.OnNext(reading);
            var first = this.pool.Devices.Single();

            // Removal arrives on the device-changes stream, not the readings stream, and the pool
            // must drop the device at once.
            this.data.Changes.OnNext(new DeviceChangedEventArgs(DeviceChangeType.Removed, Cooler));
            Assert.Empty(this.pool.Devices);

            // The same reading again must make a new view model instance rather than bring back
            // the removed one.
            this.data.DataSubject.OnNext(reading);
            Assert.NotSame(first, this.pool.Devices.Single());
        }

        [Fact]
        public void ABannedDeviceGetsNoViewModelUntilTheBanIsLifted()
        {
            var reading = new DeviceCommunicationDataFactory(Cooler, ValvoNiaPathTokenParser.Instance).CreateData(30f, ValvoNiaSensorType.Temperature);
            this.data.DataSubject.OnNext(reading);
            var device = this.pool.Devices.Single();

            // After the ban, the pool must be empty even though a new reading arrives; once
            // ClearBanList runs, the next reading must make the device again.
            this.pool.BanDevice(device);
            this.data.DataSubject.OnNext(reading);
            Assert.Empty(this.pool.Devices);

            this.pool.ClearBanList();
            this.data.DataSubject.OnNext(reading);
            Assert.Single(this.pool.Devices);
        }

        [Fact]
        public void ReadingsOfAnUnknownKindOfDeviceAreIgnored()
        {
            // Built directly rather than through a factory: product id "ffff" with path token 1
            // and four zero bytes matches none of the device kinds above, so the pool must stay
            // empty and nothing may throw.
            this.data.DataSubject.OnNext(new DeviceCommunicationData(new DeviceInstance("ffff", "1b1c", "x"), new DevicePathToken(1), new byte[4]));

            Assert.Empty(this.pool.Devices);
        }
    }
}
