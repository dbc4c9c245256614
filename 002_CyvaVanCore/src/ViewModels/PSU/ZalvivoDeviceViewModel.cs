/*
 * A power-supply view model that takes each incoming reading in ProcessData. A reading whose path
 * token names the device model sets the device name, and every other reading goes to the base
 * class. CreatePsuSensor, overridden here, turns a reading into a sensor view model chosen by the
 * sensor type in its path token. For per-rail outputs, the label starts with the page type's name.
 * Fan settings become outgoing data through a shared helper.
 */
using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Zalvivo;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Zalvivo;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Core.ViewModels.PSU
{
    public class ZalvivoDeviceViewModel : PsuViewModelBase
    {
        public ZalvivoDeviceViewModel(DeviceInstance instance, IAppCommonServices appCommonServices)
            : base(instance, appCommonServices)
        {
        }

        public override void ProcessData(DeviceCommunicationData data)
        {
            // The path token is parsed on every reading, and only the DeviceModel type is handled
            // here: its data bytes are converted to a string and shown as the device's name.
            if (ZalvivoPathTokenParser.Instance.GetEnumValue<ZalvivoSensorType>(data.DevicePathToken) == ZalvivoSensorType.DeviceModel)
            {
                this.DeviceName = data.Data.ConvertStringFromBytes();
            }
            else
            {
                // Every other sensor type goes to the base class, including types CreatePsuSensor
                // has no case for.
                base.ProcessData(data);
            }
        }

        protected override ISensorViewModel CreatePsuSensor(DeviceCommunicationData data)
        {
            var parser = ZalvivoPathTokenParser.Instance;
            // The page type's enum name plus a space, used only by the three output cases below;
            // an output voltage reading is labelled with that name followed by "Voltage".
            string rail = parser.GetEnumValue<ZalvivoPageType>(data.DevicePathToken).ToString() + " ";
            switch (parser.GetEnumValue<ZalvivoSensorType>(data.DevicePathToken))
            {
                case ZalvivoSensorType.Temperature:
                    return new TemperatureSensorViewModel(this, "Temp", this.CommonServices);
                case ZalvivoSensorType.TemperatureA:
                    // The second temperature reading is told apart from the first only by its
                    // label.
                    return new TemperatureSensorViewModel(this, "Temp #2", this.CommonServices);
                case ZalvivoSensorType.FanSpeed:
                    // The fan sensor comes from the base class's CreateFan rather than being built
                    // here.
                    return this.CreateFan();
                case ZalvivoSensorType.VoltageIn:
                    // Input and total readings get fixed labels with no rail prefix.
                    return new VoltageSensorViewModel(this, this.CommonServices, "Input Voltage", false);
                case ZalvivoSensorType.CurrentIn:
                    return new CurrentSensorViewModel(this, "Input Current", this.CommonServices);
                case ZalvivoSensorType.PowerIn:
                    return new PowerSensorViewModel(this, "Input Power", this.CommonServices);
                case ZalvivoSensorType.PowerOutTotal:
                    return new PowerSensorViewModel(this, "Total Power", this.CommonServices);
                case ZalvivoSensorType.VoltageOut:
                    return new VoltageSensorViewModel(this, this.CommonServices, rail + "Voltage", false);
                case ZalvivoSensorType.CurrentOut:
                    return new CurrentSensorViewModel(this, rail + "Current", this.CommonServices);
                case ZalvivoSensorType.PowerOut:
                    return new PowerSensorViewModel(this, rail + "Power", this.CommonServices);
                default:
                    // Any other sensor type yields no sensor view model.
                    return null;
            }
        }

        protected override IEnumerable<DeviceCommunicationData> CreateFanData(ConfigurableFanSetting settings)
        {
            // Turning fan settings into outgoing data is left to the shared helper's Zalvivo
            // variant.
            return PSUCommunicationDataHelper.CreateZalvivoFanCommunicationDataFromSettings(settings);
        }
    }
}
