/*
 * Turns each Coolit reading into a sensor key by parsing its sensor type and address from the path
 * token, creates the sensor view model for a new key, and converts the reading's bytes into a
 * number. LedColor readings are keyed as Led, so they land on the LED sensor rather than on a
 * sensor of their own. Fan and LED sensors created here call back into their device on every
 * change they report.
 */
using System;
using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.Coolit;
using CyvaVan.Common.Shared.DataSerialization.Coolit;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.ViewModels.Coolit;
using CyvaVan.Core.ViewModels.Sensors.Fans;
using CyvaVan.Module.HidDevices.Coolit;

namespace CyvaVan.Core.ViewModels.Sensors.Factories
{
    /// <summary>
    /// A Coolit cooler's sensors by kind and port; the LED's colour readings belong to its LED.
    /// </summary>
    public class CoolitSensorCollectionComponent : ISensorCollectionComponent<CoolitSensorID>
    {
        private readonly SensorViewModelFactory factory;
        private readonly CoolitModel model;

        public CoolitSensorCollectionComponent(SensorViewModelFactory sensorFactory, CoolitModel model)
        {
            this.factory = sensorFactory;
            this.model = model;
        }

        /// <summary>
        /// Keeps nothing, so no state carries over between calls.
        /// </summary>
        public void CacheExistingSensors(Dictionary<CoolitSensorID, ISensorViewModel> existingSensors)
        {
        }

        public CoolitSensorID CommunicationGetId(DeviceCommunicationData data)
        {
            var type = CoolitPathTokenParser.Instance.GetEnumValue<CoolitSensorType>(data.DevicePathToken);
            // Only the type is remapped; the address is parsed unchanged.
            return new CoolitSensorID(type == CoolitSensorType.LedColor ? CoolitSensorType.Led : type, CoolitPathTokenParser.Instance.GetEnumValue<CoolitSensorAddress>(data.DevicePathToken));
        }

        /// <summary>
        /// A saved fan or LED setting goes to the cooler at once.
        /// </summary>
        public ISensorViewModel CreateSensor(DeviceCommunicationData data, DeviceWithCollectionViewModelBase device)
        {
            CoolitSensorID id = this.CommunicationGetId(data);
            string name = CoolitUtils.GetCoolitSensorName(id.SensorType, id.PortIndex, this.model);
            // Growler fans are built here, not through the factory, and report to the Growler
            // itself.
            if (id.SensorType == CoolitSensorType.FanRpm && device is GrowlerViewModel growler)
            {
                var growlerFan = new GrowlerFanSensorViewModel(id, device, name, growler.CommonServices);
                growlerFan.SensorChangedObservable.Subscribe(s => growler.UpdateFanState(growlerFan));
                return growlerFan;
            }

            ISensorViewModel sensor = this.factory.CreateCoolitSensorViewModel(device, id, name);
            // Any device that is not a Growler fan's parent must be a CoolitDeviceViewModelBase,
            // or this cast throws, even when the factory returned null.
            var cooler = (CoolitDeviceViewModelBase)device;
            // Pumps, temperatures and null get no subscription.
            switch (sensor)
            {
                case CoolitFanSensorViewModel fan:
                    fan.SensorChangedObservable.Subscribe(s => cooler.UpdateFanState(fan));
                    break;
                case CoolitLedColorSensorViewModel led:
                    led.SensorChangedObservable.Subscribe(s => cooler.UpdateLedState(led));
                    break;
            }

            return sensor;
        }

        public CoolitSensorID GetIdFunc(ISensorViewModel sensor)
        {
            // The sensor must implement ICoolitSensor, or the cast throws.
            return ((ICoolitSensor)sensor).SensorId;
        }

        /// <summary>
        /// Temperatures as double (a whole-degree external one as int), fan and pump rpm as int.
        /// </summary>
        public double GetValue(DeviceCommunicationData data, ISensorViewModel sensor)
        {
            // Uses the raw token type, so LedColor is not remapped here and falls to NaN.
            switch (CoolitPathTokenParser.Instance.GetEnumValue<CoolitSensorType>(data.DevicePathToken))
            {
                case CoolitSensorType.Temperature:
                    // Fewer than eight bytes are read as a 4-byte int, so four bytes holding 35
                    // give 35.0; eight or more are read as a double.
                    return data.Data.Length < sizeof(double) ? BitConverter.ToInt32(data.Data, 0) : BitConverter.ToDouble(data.Data, 0);
                case CoolitSensorType.FanRpm:
                case CoolitSensorType.PumpRpm:
                    return BitConverter.ToInt32(data.Data, 0);
                default:
                    return double.NaN;
            }
        }
    }
}
