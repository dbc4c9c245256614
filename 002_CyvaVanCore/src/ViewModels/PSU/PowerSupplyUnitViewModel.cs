/*
 * Turns power supply readings into sensor view models. The base class calls CreatePsuSensor for
 * each new reading path; it reads the page address and sensor type from the path token and builds
 * the matching sensor. CreateFanData turns saved fan settings into control messages that the base
 * sends to the supply.
 */
using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.PowerSupplyUnit;
using CyvaVan.Common.Shared.DataSerialization.PowerSupplyUnit;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Core.ViewModels.PSU
{
    public class PowerSupplyUnitViewModel : PsuViewModelBase
    {
        public PowerSupplyUnitViewModel(DeviceInstance instance, IAppCommonServices appCommonServices)
            : base(instance, appCommonServices)
        {
        }

        protected override ISensorViewModel CreatePsuSensor(DeviceCommunicationData data)
        {
            var parser = PowerSupplyUnitPathTokenParser.Instance;
            // The page's enum name plus a space is prefixed to per-page sensors, so each page's
            // output voltage, current and power get distinct titles such as "<page> Voltage".
            string rail = parser.GetEnumValue<PowerSupplyUnitPageAddress>(data.DevicePathToken).ToString() + " ";
            switch (parser.GetEnumValue<PowerSupplyUnitSensorType>(data.DevicePathToken))
            {
                // Temperatures, the fan, input voltage and total power carry no page prefix.
                case PowerSupplyUnitSensorType.Temp1:
                    return new TemperatureSensorViewModel(this, "Temp", this.CommonServices);
                case PowerSupplyUnitSensorType.Temp2:
                    return new TemperatureSensorViewModel(this, "Temp #2", this.CommonServices);
                case PowerSupplyUnitSensorType.FanSpeed:
                    return this.CreateFan();
                case PowerSupplyUnitSensorType.InputVoltage:
                    return new VoltageSensorViewModel(this, this.CommonServices, "Input Voltage", false);
                case PowerSupplyUnitSensorType.OutputVoltage:
                    return new VoltageSensorViewModel(this, this.CommonServices, rail + "Voltage", false);
                case PowerSupplyUnitSensorType.OutputCurrent:
                    return new CurrentSensorViewModel(this, rail + "Current", this.CommonServices);
                case PowerSupplyUnitSensorType.OutputPower:
                    return new PowerSensorViewModel(this, rail + "Power", this.CommonServices);
                case PowerSupplyUnitSensorType.PowerOutTotal:
                    return new PowerSensorViewModel(this, "Total Power", this.CommonServices);
                // Types not listed here give null, which the base treats as no sensor.
                default:
                    return null;
            }
        }

        protected override IEnumerable<DeviceCommunicationData> CreateFanData(ConfigurableFanSetting settings)
        {
            // The base sends each returned message whenever the fan's settings change.
            return PSUCommunicationDataHelper.CreatePowerSupplyUnitFanCommunicationDataFromSettings(settings);
        }
    }
}
