/*
 * Checks that saving a fan's dialog stores the chosen mode in the app settings and sends exactly
 * one command to the cooler. Each test builds a cooler view model over a FakeDataService and feeds
 * it one fan reading so that a fan sensor exists. It then fills and saves that fan's dialog and
 * decodes the single message recorded in `Sent`. xUnit creates a new class instance for each test,
 * so `data` and its `Sent` list start empty every time.
 */
using System;
using System.Linq;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Coolit;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Coolit;
using CyvaVan.Common.Shared.DataSerialization.ValvoNia;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.Coolit;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using CyvaVan.Core.ViewModels.Sensors.Fans;
using Xunit;

namespace CyvaVan.Tests.Core
{
    public class FanControlTests
    {
        private readonly FakeDataService data = new FakeDataService();

        /// <summary>
        /// Fixed and Performance are expected on the FanMode controller, with the mode as the first
        /// data byte. FixedRpm is expected on the FanRpm controller, with the first byte given
        /// here.
        /// </summary>
        [Theory]
        [InlineData(ConfigurableFanMode.Fixed, ValvoNiaControllerType.FanMode, (byte)ValvoNiaFanMode.Fixed)]
        [InlineData(ConfigurableFanMode.Performance, ValvoNiaControllerType.FanMode, (byte)ValvoNiaFanMode.Performance)]
        [InlineData(ConfigurableFanMode.FixedRpm, ValvoNiaControllerType.FanRpm, 0x08)]
        public void ASavedFanModeIsKeptAndSentToTheCooler(ConfigurableFanMode mode, ValvoNiaControllerType controller, byte first)
        {
            var instance = new DeviceInstance("0c03", "1b1c", "c");
            var services = CoreFixtures.Services(this.data);
            var cooler = new ValvoNiaViewModel(instance, services);
            // This 1000 rpm reading is what gives the cooler its configurable fan; without it the
            // `Single()` below throws.
            cooler.ProcessData(new DeviceCommunicationDataFactory(instance, ValvoNiaPathTokenParser.Instance).CreateData((ushort)1000, ValvoNiaSensorType.FanRpm));
            var fan = cooler.Sensors.OfType<ConfigurableAsetekFanSensorViewModel>().Single();

            fan.ResetDialogData();
            fan.DialogFanMode = mode;
            // Percentage and rpm are both set in every case, so the controller chosen depends on
            // the mode alone.
            fan.DialogPercentage = 60;
            fan.DialogRpm = 2056;
            fan.SaveWithNotification();

            Assert.Equal(mode, services.AppSettings.GetFanSettings(fan.InstanceKey).FanMode);
            // `Single()` also asserts that a save sends one message, not one per changed field.
            DeviceCommunicationData sent = this.data.Sent.Single();
            Assert.Equal(instance, sent.DeviceInfo);
            Assert.Equal(controller, ValvoNiaPathTokenParser.Instance.GetEnumValue<ValvoNiaControllerType>(sent.DevicePathToken));
            Assert.Equal(first, sent.Data[0]);
        }

        [Fact]
        public void ACoolitFanAtAFixedPercentageSendsItsDutyToItsPort()
        {
            var instance = new DeviceInstance("0c0462", "1b1c", "0");
            var services = CoreFixtures.Services(this.data);
            var cooler = new CoolitCoolerViewModel(instance, services, new SensorViewModelFactory(services));
            // The fan reads 800 on Port2, and the duty command below must go to that same port.
            cooler.ProcessData(new DeviceCommunicationDataFactory(instance, CoolitPathTokenParser.Instance).CreateData(800, CoolitSensorType.Fan, CoolitSensorAddress.Port2));
            var fan = cooler.Sensors.OfType<CoolitFanSensorViewModel>().Single();

            fan.ResetDialogData();
            fan.DialogFanMode = ConfigurableFanMode.Fixed;
            fan.DialogPercentage = 70;
            fan.SaveWithNotification();

            DeviceCommunicationData sent = this.data.Sent.Single();
            Assert.Equal(CoolitControllerType.FanPWM, CoolitPathTokenParser.Instance.GetEnumValue<CoolitControllerType>(sent.DevicePathToken));
            Assert.Equal(CoolitSensorAddress.Port2, CoolitPathTokenParser.Instance.GetEnumValue<CoolitSensorAddress>(sent.DevicePathToken));
            // The duty of 70 is read back as an integer from the message bytes.
            Assert.Equal(70, sent.Data.ConvertIntFromBytes());
        }
    }
}
