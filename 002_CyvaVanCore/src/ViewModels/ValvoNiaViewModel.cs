/*
 * Drives a non-Pro liquid cooler and also serves as its own sensor collection component, so the
 * shared collection calls back here to turn a reading into an id, a new sensor or a value.
 * Readings other than the name and firmware version go to the base class. Each fan, pump or LED
 * sensor sends its settings to the cooler whenever it reports a change, and StoreSettings asks the
 * cooler to keep them.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.ValvoNia;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Interfaces;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using CyvaVan.Core.ViewModels.Sensors.Fans;

namespace CyvaVan.Core.ViewModels
{
    /// <summary>
    /// A liquid cooler with one fan, a pump and a lit pump head. A sensor's saved settings go to
    /// the cooler at once.
    /// </summary>
    public class ValvoNiaViewModel : ValvoNiaViewModelBase, ICanStoreSettings, ISensorCollectionComponent<ValvoNiaSensorType>
    {
        public ValvoNiaViewModel(DeviceInstance instance, IAppCommonServices appCommonServices)
            : base(instance, appCommonServices)
        {
            // The cooler is passed twice: once as the device that owns the sensors, and once as
            // the component that makes and identifies them.
            this.SensorsCollection = new DeviceSensorCollection<ValvoNiaSensorType>(this, this);
        }

        public override void ProcessData(DeviceCommunicationData data)
        {
            switch (ValvoNiaPathTokenParser.Instance.GetEnumValue<ValvoNiaSensorType>(data.DevicePathToken))
            {
                case ValvoNiaSensorType.DeviceName:
                    this.DeviceName = data.Data.ConvertStringFromBytes();
                    break;
                case ValvoNiaSensorType.FirmwareVersion:
                    // Unlike on the Pro model, the version arrives as text bytes rather than as
                    // one number per byte.
                    this.FirmwareVersion = data.Data.ConvertStringFromBytes();
                    break;
                default:
                    base.ProcessData(data);
                    break;
            }
        }

        /// <summary>
        /// Keeps the current settings in the cooler's own memory.
        /// </summary>
        public void StoreSettings()
        {
            // The payload is empty; the command itself carries the request.
            this.Send(ValvoNiaControllerType.StoreSettings, new byte[0]);
        }

        public void CacheExistingSensors(System.Collections.Generic.Dictionary<ValvoNiaSensorType, ISensorViewModel> existingSensors)
        {
        }

        public ValvoNiaSensorType CommunicationGetId(DeviceCommunicationData data)
        {
            return ValvoNiaPathTokenParser.Instance.GetEnumValue<ValvoNiaSensorType>(data.DevicePathToken);
        }

        /// <summary>
        /// The sensors take the names the service gives them.
        /// </summary>
        public ISensorViewModel CreateSensor(DeviceCommunicationData data, DeviceWithCollectionViewModelBase device)
        {
            switch (this.CommunicationGetId(data))
            {
                case ValvoNiaSensorType.Temperature:
                    var temperature = new TemperatureSensorViewModel(this, "Temp", this.commonServices);
                    // Only the temperature sensor joins the shared pool; the fan, pump and LED
                    // sensors stay out of it.
                    SensorViewModelPool.Instance.RegisterSensor(temperature);
                    return temperature;
                case ValvoNiaSensorType.FanRpm:
                    var fan = new ConfigurableAsetekFanSensorViewModel(this, "Fan", this.commonServices);
                    // Every change the fan reports rebuilds the whole fan message from its current
                    // settings and sends it at once.
                    fan.SensorChangedObservable.Subscribe(s => this.commonServices.DataService.SendControlData(AsetekCommunicationDataHelper.CreateFanCommunicationDataFromSettings(fan.CurrentFanSettings)));
                    return fan;
                case ValvoNiaSensorType.PumpRpm:
                    var pump = new ConfigurableAsetekPumpSensorViewModel(this, "Pump", this.commonServices);
                    pump.SensorChangedObservable.Subscribe(s => this.commonServices.DataService.SendControlData(AsetekCommunicationDataHelper.CreatePumpCommunicationDataFromSettings(pump.CurrentFanSettings)));
                    return pump;
                case ValvoNiaSensorType.LedColor:
                    var led = new AsetekLedColorSensorViewModel(this, "LED", this.commonServices);
                    led.SensorChangedObservable.Subscribe(s => this.commonServices.DataService.SendControlData(AsetekCommunicationDataHelper.CreateInitialCommunicationDataFromSettings(led.CurrentLedSettings)));
                    return led;
                default:
                    return null;
            }
        }

        public ValvoNiaSensorType GetIdFunc(ISensorViewModel sensor)
        {
            // The order of the tests matters. The pump test comes before the fan test, so a pump
            // that is also a ConfigurableFanSensorViewModel still maps to PumpRpm. Anything that
            // matches none of the tests, null included, maps to LedColor.
            return sensor is TemperatureSensorViewModel ? ValvoNiaSensorType.Temperature
                : sensor is ConfigurableAsetekPumpSensorViewModel ? ValvoNiaSensorType.PumpRpm
                : sensor is ConfigurableFanSensorViewModel ? ValvoNiaSensorType.FanRpm : ValvoNiaSensorType.LedColor;
        }

        /// <summary>
        /// Temperature as float, fan and pump rpm as ushort.
        /// </summary>
        public double GetValue(DeviceCommunicationData data, ISensorViewModel sensor)
        {
            switch (this.CommunicationGetId(data))
            {
                case ValvoNiaSensorType.Temperature:
                    // Only the first four bytes are read, and any extra bytes are ignored.
                    return BitConverter.ToSingle(data.Data, 0);
                case ValvoNiaSensorType.FanRpm:
                case ValvoNiaSensorType.PumpRpm:
                    // The first two bytes are read in the machine's byte order, so on a
                    // little-endian machine the bytes 0xE8, 0x03 give 1000 rpm.
                    return BitConverter.ToUInt16(data.Data, 0);
                default:
                    // LedColor and all other types give NaN rather than a number.
                    return double.NaN;
            }
        }

        private void Send(ValvoNiaControllerType controller, byte[] data)
        {
            // Every command goes to this cooler's instance key, with the controller type as its
            // path token.
            this.commonServices.DataService.SendControlData(new DeviceCommunicationData(this.InstanceKey, ValvoNiaPathTokenParser.Instance.CreateToken(controller), data));
        }
    }
}
