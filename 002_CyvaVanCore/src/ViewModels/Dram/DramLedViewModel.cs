/*
 * Shows the lighting of every memory slot that reports one serial number, with one LED sensor per
 * slot. Readings reach it through its own IsThisDeviceData filter. Name readings set DeviceName,
 * and every reading then goes to the sensor collection, which this class feeds with keys, new
 * sensors and values through the ISensorCollectionComponent methods below. RGB sensors send their
 * settings back through UpdateLedState each time they change, single-colour LEDs are handed to
 * DramMediator, and OnProfile sends the settings of every LED again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Dram;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Dram;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using CyvaVan.Core.ViewModels.Sensors.Mediators;

namespace CyvaVan.Core.ViewModels.Dram
{
    /// <summary>
    /// The lighting of one memory module; its LED is named after the module's slot.
    /// </summary>
    public class DramLedViewModel : DeviceWithCollectionViewModelBase, ISensorCollectionComponent<int>
    {
        public const string Pid = "dramled";

        public DramLedViewModel(string serial, IAppCommonServices appCommonServices, SensorViewModelFactory sensorFactory)
            : base(new DeviceInstance(Pid, "1b1c", serial), appCommonServices)
        {
            this.Title = "DramLed.Title";
            this.SensorsCollection = new DeviceSensorCollection<int>(this, this);
        }

        /// <summary>
        /// The module's readings whatever its position, which the service may number anew.
        /// </summary>
        public override bool IsThisDeviceData(DeviceCommunicationData data)
        {
            // Index is not compared, so readings from every slot with this serial reach this one
            // view model, and CommunicationGetId then tells the slots apart.
            return data.DeviceInfo.DeviceTypeInfo?.Pid == Pid && data.DeviceInfo.SerialNumber == this.InstanceKey.SerialNumber;
        }

        public override void ProcessData(DeviceCommunicationData data)
        {
            // A name reading sets DeviceName and still falls through to the collection below, like
            // every other reading.
            if (DramPathTokenParser.Instance.GetEnumValue<DramSensorType>(data.DevicePathToken) == DramSensorType.Name)
            {
                this.DeviceName = data.Data.ConvertStringFromBytes();
            }

            base.ProcessData(data);
        }

        /// <summary>
        /// Sends the saved lighting of the module's LED.
        /// </summary>
        public void UpdateLedState(object sensor)
        {
            // A sensor that is not the RGB kind is cast to DramLedColorSensorViewModel and sent as
            // a single-colour LED.
            DeviceCommunicationData data = sensor is DramLedRgbColorSensorViewModel rgb
                ? DramCommunicationDataHelper.CreateLedCommunicationDataFromSettings(rgb.CurrentLedSettings, this.InstanceKey, DramLedType.Rgb)
                : DramCommunicationDataHelper.CreateLedCommunicationDataFromSettings(((DramLedColorSensorViewModel)sensor).CurrentLedSettings, this.InstanceKey, DramLedType.Single);
            this.CommonServices.DataService.SendControlData(data);
        }

        /// <summary>
        /// Sends the new profile's lighting.
        /// </summary>
        public override void OnProfile()
        {
            // OfType keeps only LED colour sensors, so any other item in the view is skipped.
            foreach (DramBaseLedColorSensorViewModel led in this.Sensors.OfType<DramBaseLedColorSensorViewModel>())
            {
                this.UpdateLedState(led);
            }
        }

        public void CacheExistingSensors(Dictionary<int, ISensorViewModel> existingSensors)
        {
        }

        /// <summary>
        /// The sensor key is the reading's slot index, so slots 0 and 2 of one serial become two
        /// separate LEDs.
        /// </summary>
        public int CommunicationGetId(DeviceCommunicationData data)
        {
            return data.DeviceInfo.Index;
        }

        public ISensorViewModel CreateSensor(DeviceCommunicationData data, DeviceWithCollectionViewModelBase device)
        {
            // The displayed number is one-based: Index 0 gives "DIMM #1" and Index 3 gives "DIMM
            // #4". GetIdFunc reverses this.
            string name = "DIMM #" + (data.DeviceInfo.Index + 1);
            // The RgbPro subclass always makes RgbPro sensors, whatever LED type the reading
            // names. The slot index is passed straight in, and no change subscription is made
            // here.
            if (this is DramRgbProLedViewModel)
            {
                return new DramLedRgbProColorSensorViewModel(this, name, data.DeviceInfo.Index, this.CommonServices);
            }

            if (DramPathTokenParser.Instance.GetEnumValue<DramLedType>(data.DevicePathToken) == DramLedType.Rgb)
            {
                var rgb = new DramLedRgbColorSensorViewModel(this, name, this.CommonServices);
                // Every change of an RGB sensor sends its settings to the device at once.
                rgb.SensorChangedObservable.Subscribe(this.UpdateLedState);
                return rgb;
            }

            var led = new DramLedColorSensorViewModel(this, name, this.CommonServices);
            // Single-colour LEDs get no subscription here and are registered with DramMediator
            // instead.
            DramMediator.RegisterLed(this, led);
            return led;
        }

        public int GetIdFunc(ISensorViewModel sensor)
        {
            // Gets the key back from the name made in CreateSensor. "DIMM #4" splits on '#' into
            // "DIMM " and "4", and 4 - 1 gives 3, which is the slot Index.
            return int.Parse(sensor.InstanceKey.OriginalName.Split('#')[1]) - 1;
        }

        public double GetValue(DeviceCommunicationData data, ISensorViewModel sensor)
        {
            // LED readings carry no number to show, so the value is NaN.
            return double.NaN;
        }
    }
}
