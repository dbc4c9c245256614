/*
 * Exercises firmware update strategies and the update process view model against a
 * FakeDataService. `Strategy` builds a strategy with `statuses.Add` as its status callback, so
 * each test reads the reported statuses in order. Progress reports are discarded and no
 * cancellation token is passed. The Pro cooler tests first add the cooler to the DevicesPool,
 * because they check that the pool bans the device while it boots and lifts the ban when a reply
 * or a cancel ends the boot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Coolit;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;
using CyvaVan.Common.Shared.DataSerialization.Coolit;
using CyvaVan.Common.Shared.DataSerialization.ValvoNia;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.Services;
using CyvaVan.Core.Services.Update.Devices;
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.Coolit;
using CyvaVan.Core.ViewModels.ModalDialog;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using Xunit;

namespace CyvaVan.Tests.Core
{
    public class FirmwareUpdateTests
    {
        /// <summary>
        /// The key that the pool ban checks use, shared by every Pro cooler test.
        /// </summary>
        private static readonly DeviceInstance ProCooler = new DeviceInstance("0c15", "1b1c", "pro");

        private readonly FakeDataService data = new FakeDataService();
        private readonly IAppCommonServices services;
        /// <summary>
        /// Holds each status in the order the strategy reports it; it is new for every test.
        /// </summary>
        private readonly List<DeviceUpdateStatus> statuses = new List<DeviceUpdateStatus>();

        public FirmwareUpdateTests()
        {
            this.services = CoreFixtures.Services(this.data);
        }

        [Fact]
        public void EachKindOfDeviceGetsItsOwnStrategy()
        {
            var factory = new SensorViewModelFactory(this.services);
            Assert.IsType<GrowlerUpdateStrategy>(this.Strategy(new GrowlerViewModel(new DeviceInstance("0c0450", "1b1c", "g"), this.services, factory)));
            Assert.IsType<AsetekProUpdateStrategy>(this.Strategy(new ValvoNiaProViewModel(ProCooler, this.services, factory)));
            // A null device gets no strategy rather than an exception.
            Assert.Null(this.Strategy(null));
        }

        [Fact]
        public void AProCoolerIsBootedThenFlashedAndTheFailureReported()
        {
            var cooler = this.AddProCooler();
            var strategy = this.Strategy(cooler);

            // After `Update` returns, the cooler is banned and waits for the device's boot reply,
            // which is simulated next through `DataSubject`.
            strategy.Update(Path.GetTempFileName()).Wait();
            Assert.True(this.services.DevicesPool.IsBanned(ProCooler));
            this.data.DataSubject.OnNext(new DeviceCommunicationDataFactory(ProCooler, ValvoNiaProPathTokenParser.Instance).CreateData(true, ValvoNiaProSensorType.StartFirmwareUpdate));

            // The reply moves the status from BootingDevice to Updating. The update then fails on
            // the temporary file, and the ban is lifted.
            Assert.Equal(new[] { DeviceUpdateStatus.BootingDevice, DeviceUpdateStatus.Updating, DeviceUpdateStatus.UpdateFailed }, this.statuses.ToArray());
            // The only message sent is the command that starts the firmware update.
            Assert.Equal(ValvoNiaProCommandType.StartFirmwareUpdate, ValvoNiaProPathTokenParser.Instance.GetEnumValue<ValvoNiaProCommandType>(this.data.Sent.Single().DevicePathToken));
            Assert.False(this.services.DevicesPool.IsBanned(ProCooler));
        }

        [Fact]
        public void ACancelWhileBootingLiftsTheBan()
        {
            var strategy = this.Strategy(this.AddProCooler());

            strategy.Update(Path.GetTempFileName()).Wait();
            // The cancel arrives after `Update` has returned but before any boot reply.
            strategy.Cancel();

            Assert.Equal(new[] { DeviceUpdateStatus.BootingDevice, DeviceUpdateStatus.Cancelled }, this.statuses.ToArray());
            Assert.False(this.services.DevicesPool.IsBanned(ProCooler));
        }

        [Fact]
        public void AFileThatIsGoneFailsTheUpdateBeforeTheCoolerIsTouched()
        {
            // A fresh Guid name in the temp folder names a file that was never created.
            var update = new DevicesUpdateProcessViewModel(this.services, this.services.DevicesPool, new List<BaseDevicesItemViewModel> { new DeviceDevicesItemViewModel(this.AddProCooler()) }, Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bin"));

            // The wait is bounded so that a hung process fails the test instead of blocking it.
            Assert.True(update.Completion.Wait(5000));
            Assert.Equal(DeviceUpdateStatus.UpdateFailed, update.Devices.Single().UpdateStatus);
            Assert.Empty(this.data.Sent);
        }

        [Fact]
        public void FirmwareOlderThanTheKindsMinimumIsNotUpdated()
        {
            var growler = new GrowlerViewModel(new DeviceInstance("0c0450", "1b1c", "g"), this.services, new SensorViewModelFactory(this.services));
            // Firmware "1.0.5" is reported as a reading, and the process then marks the device
            // BootloaderInvalid. This overload gets no file path.
            growler.ProcessData(new DeviceCommunicationDataFactory(growler.InstanceKey, CoolitPathTokenParser.Instance).CreateData("1.0.5", CoolitSensorType.FirmwareVersion));

            var update = new DevicesUpdateProcessViewModel(this.services, this.services.DevicesPool, new List<IFirmwareUpdateable> { growler });

            Assert.True(update.Completion.Wait(5000));
            Assert.Equal(DeviceUpdateStatus.BootloaderInvalid, update.Devices.Single().UpdateStatus);
        }

        /// <summary>
        /// The cooler goes into the pool so that the strategy's ban and the process can find it
        /// there.
        /// </summary>
        private ValvoNiaProViewModel AddProCooler()
        {
            var cooler = new ValvoNiaProViewModel(ProCooler, this.services, new SensorViewModelFactory(this.services));
            this.services.DevicesPool.Devices.Add(cooler);
            return cooler;
        }

        private DeviceUpdateStrategyBase Strategy(IFirmwareUpdateable device)
        {
            return DevicesUpdateProcessViewModel.CreateStrategy(this.services.DevicesPool, device, this.statuses.Add, p => { }, CancellationToken.None);
        }
    }
}
