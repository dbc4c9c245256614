/*
 * Wraps an RGB Pro DRAM LED device around a separate LED container view model that holds the strip
 * settings. Incoming device data is sorted by the sensor type parsed from its path token and
 * passed to the sensor collection; name data also renames the container. Each color sensor the
 * collection emits adds a group to the container and is registered in the shared sensor pool. When
 * the container signals, the settings of its Led1 strip are serialized and sent through the data
 * service for this device's instance key.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using CyvaVan.Common.DevicesDefinitions.Dram;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Dram;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.Services;
using CyvaVan.Core.Utils;
using CyvaVan.Core.ViewModels.ProDevices.DramRgbPro;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.Dram
{
    public class DramRgbProLedViewModel : DramLedViewModel
    {
        private readonly DramRgbProLedDeviceViewModel ledContainer;

        public DramRgbProLedViewModel(string serial, IAppCommonServices appCommonServices, SensorViewModelFactory sensorFactory)
            : base(serial, appCommonServices, sensorFactory)
        {
            // The container gets the same serial, services and factory as this view model, and
            // must exist before the subscriptions below are made.
            ledContainer = new DramRgbProLedDeviceViewModel(serial, appCommonServices, sensorFactory);
            // Each emission from the container runs OnSendControlData, which builds and sends the
            // command.
            ledContainer.OnSendControlData.Subscribe(OnSendControlData);
            // Only emitted items of the RGB Pro color sensor type reach OnData; other sensor types
            // are filtered out here.
            SensorsCollection.OnData.OfType<DramLedRgbProColorSensorViewModel>().Subscribe(OnData);
        }

        public DramRgbProLedDeviceViewModel LedContainer
        {
            get
            {
                return ledContainer;
            }
        }

        public override void ProcessData(DeviceCommunicationData data)
        {
            // Data whose sensor type is none of the five listed below is dropped without any
            // effect.
            var sensorType = DramPathTokenParser.Instance.GetEnumValue<DramSensorType>(data.DevicePathToken);
            if (sensorType == DramSensorType.Name)
            {
                DeviceName = ByteDataDeserializer.ConvertStringFromBytes(data.Data);
                // The chained assignment gives both the container's DeviceName and
                // DeviceNameForSensorPrefix the decoded name before the sensor collection
                // processes the same data.
                ledContainer.DeviceName = ledContainer.DeviceNameForSensorPrefix = DeviceName;
                SensorsCollection.ProcessData(data);
            }
            else if (sensorType == DramSensorType.Color
                || sensorType == DramSensorType.TemperatureLevel
                || sensorType == DramSensorType.TemperatureFactor
                || sensorType == DramSensorType.AmbientTemperatureFactor)
            {
                SensorsCollection.ProcessData(data);
            }
        }

        public override void OnProfile()
        {
            base.OnProfile();
            // The container gets the current profile from app settings only after the base class
            // has handled the profile change.
            ledContainer.OnProfileChange(CommonServices.AppSettings.CurrentProfile);
        }

        private void OnData(ISensorViewModel sensor)
        {
            // One group is added for every color sensor the collection emits, so the group count
            // follows the number of such sensors reported.
            ledContainer.AddNewGroup();
            SensorViewModelPool.Instance.RegisterSensor(sensor);
        }

        private void OnSendControlData(DramRgbProLedDeviceViewModel viewModel)
        {
            // Nothing is sent when the argument is null or its Led1 is not a strip sensor.
            if (viewModel != null && viewModel.Led1 is DramRgbProLedStripSensorViewModel)
            {
                var sensor = viewModel.Led1 as DramRgbProLedStripSensorViewModel;
                var deviceInstance = InstanceKey;
                // The command is addressed to the LED controller with the RgbPro LED type, not to
                // the sensor path tokens read in ProcessData.
                var token = DramPathTokenParser.Instance.CreateToken(DramControllerType.Led, DramLedType.RgbPro);
                // The payload joins the general settings, the extra settings and every strip group
                // converted by ToLedStripGroup, in list order.
                var command = new DeviceCommunicationData(
                    deviceInstance,
                    token,
                    DramRgbProCommunicationDataHelper.CreateCommunicationData(
                        sensor.GeneralSettings,
                        sensor.ExtraSettings,
                        sensor.LedStripGroups.Select(g => g.ToLedStripGroup()).ToList()));
                CommonServices.DataService.SendControlData(command);
            }
        }
    }
}
