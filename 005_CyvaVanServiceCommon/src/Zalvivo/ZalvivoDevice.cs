using System.Collections.Generic;
using System.Linq;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Zalvivo;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Zalvivo;
using CyvaVan.Common.Shared.DevicesData;

namespace CyvaVan.Devices.Zalvivo
{
    /// <summary>
    /// A digital power supply: its readings as communication data, and the fan and over-current
    /// protection requests it takes. Subclasses read and write the supply itself.
    /// </summary>
    public abstract class ZalvivoDevice
    {
        private static readonly ZalvivoSensorType[] InputSensors =
        {
            ZalvivoSensorType.Temperature, ZalvivoSensorType.TemperatureA, ZalvivoSensorType.VoltageIn, ZalvivoSensorType.CurrentIn,
            ZalvivoSensorType.PowerIn, ZalvivoSensorType.PowerOutTotal, ZalvivoSensorType.FanSpeed,
        };

        private static readonly ZalvivoPageType[] Rails = { ZalvivoPageType.Plus12V, ZalvivoPageType.Plus5V, ZalvivoPageType.Plus3Dot3V };

        private readonly DeviceCommunicationDataFactory factory;
        private readonly Dictionary<ZalvivoOutput12VIndexType, int> overCurrentLimits = new Dictionary<ZalvivoOutput12VIndexType, int>();
        private ZalvivoNativeFanModeType fanModeBeforeAlert;
        private byte fanPowerBeforeAlert;
        private bool inAlert;

        protected ZalvivoDevice(string pid, string serial)
        {
            this.Instance = new DeviceInstance(pid, "1b1c", serial);
            this.factory = new DeviceCommunicationDataFactory(this.Instance, ZalvivoPathTokenParser.Instance);
        }

        public DeviceInstance Instance { get; private set; }

        public abstract string Model { get; }

        public ZalvivoNativeFanModeType FanMode { get; private set; }

        /// <summary>
        /// The fan's duty in percent while the mode is manual.
        /// </summary>
        public byte FanPower { get; private set; } = 40;

        /// <summary>
        /// The model, the input side and fan as doubles, the mode and duty, each rail's output, and
        /// each PCIe channel's protection: enabled, and its limit in amperes (0 while off).
        /// </summary>
        public DeviceCommunicationData[] Read()
        {
            var data = new List<DeviceCommunicationData> { this.factory.CreateData(this.Model, ZalvivoSensorType.DeviceModel) };
            data.AddRange(InputSensors.Select(sensor => this.factory.CreateData(this.ReadSensor(sensor, ZalvivoPageType.Plus12V), sensor)));
            data.Add(this.factory.CreateData(this.FanMode, ZalvivoSensorType.FanMode));
            data.Add(this.factory.CreateData(this.FanPower, ZalvivoSensorType.FanPower));
            foreach (ZalvivoPageType rail in Rails)
            {
                foreach (ZalvivoSensorType sensor in new[] { ZalvivoSensorType.VoltageOut, ZalvivoSensorType.CurrentOut, ZalvivoSensorType.PowerOut })
                {
                    data.Add(this.factory.CreateData(this.ReadSensor(sensor, rail), sensor, rail));
                }
            }

            for (int i = 0; i < ZalvivoDeviceDefinition.GetPCIeChannelsCount(this.Model); i++)
            {
                var channel = (ZalvivoOutput12VIndexType)i;
                int limit = this.GetOverCurrentLimit(channel);
                data.Add(this.factory.CreateData(limit > 0, ZalvivoSensorType.Output12VOverCurrentPotectionEnabled, channel));
                data.Add(this.factory.CreateData(limit, ZalvivoSensorType.Output12VOverCurrentLimit, channel));
            }

            return data.ToArray();
        }

        /// <summary>
        /// Fan mode (an int), fan duty (a byte), a PCIe channel's protection switched off (a bool
        /// false), or its limit in amperes (an int), which switches it on.
        /// </summary>
        public void ProcessControlData(DeviceCommunicationData data)
        {
            var parser = ZalvivoPathTokenParser.Instance;
            var channel = parser.GetEnumValue<ZalvivoOutput12VIndexType>(data.DevicePathToken);
            switch (parser.GetEnumValue<ZalvivoControllerType>(data.DevicePathToken))
            {
                case ZalvivoControllerType.FanMode:
                    this.SetFan(data.Data.ConvertEnumFromBytes<ZalvivoNativeFanModeType>(), this.FanPower);
                    break;
                case ZalvivoControllerType.FanPower:
                    this.SetFan(this.FanMode, data.Data[0]);
                    break;
                case ZalvivoControllerType.Output12VOverCurrentPotectionEnabled:
                    if (data.Data[0] == 0)
                    {
                        this.SetOverCurrentLimit(channel, 0);
                    }

                    break;
                case ZalvivoControllerType.Output12VOverCurrentLimit:
                    this.SetOverCurrentLimit(channel, data.Data.ConvertIntFromBytes());
                    break;
            }
        }

        /// <summary>
        /// Runs the fan at full duty; RestoreFan gives back the mode and duty it had before.
        /// </summary>
        public void SetFanFull()
        {
            if (!this.inAlert)
            {
                this.fanModeBeforeAlert = this.FanMode;
                this.fanPowerBeforeAlert = this.FanPower;
                this.inAlert = true;
            }

            this.SetFan(ZalvivoNativeFanModeType.Manual, 100);
        }

        public void RestoreFan()
        {
            if (this.inAlert)
            {
                this.inAlert = false;
                this.SetFan(this.fanModeBeforeAlert, this.fanPowerBeforeAlert);
            }
        }

        protected abstract double ReadSensor(ZalvivoSensorType sensor, ZalvivoPageType rail);

        protected abstract void WriteFan(ZalvivoNativeFanModeType mode, byte power);

        /// <summary>
        /// A limit of 0 switches the channel's protection off.
        /// </summary>
        protected abstract void WriteOverCurrentLimit(ZalvivoOutput12VIndexType channel, int limit);

        private void SetFan(ZalvivoNativeFanModeType mode, byte power)
        {
            this.WriteFan(mode, power);
            this.FanMode = mode;
            this.FanPower = power;
        }

        private int GetOverCurrentLimit(ZalvivoOutput12VIndexType channel)
        {
            int limit;
            return this.overCurrentLimits.TryGetValue(channel, out limit) ? limit : 0;
        }

        private void SetOverCurrentLimit(ZalvivoOutput12VIndexType channel, int limit)
        {
            this.WriteOverCurrentLimit(channel, limit);
            this.overCurrentLimits[channel] = limit;
        }
    }
}
