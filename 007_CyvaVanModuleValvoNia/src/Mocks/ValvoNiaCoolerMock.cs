using System;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.ValvoNia;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Module.ValvoNia.Mocks
{
    /// <summary>
    /// A simulated liquid cooler with one fan and a pump. The coolant temperature moves halfway
    /// towards its settling point on every reading, and that point drops as the fan and pump
    /// speed up.
    /// </summary>
    internal class ValvoNiaCoolerMock
    {
        private const int MaxFanRpm = 2000;
        private const int MaxPumpRpm = 3000;

        private static readonly ValvoNiaPathTokenParser parser = ValvoNiaPathTokenParser.Instance;

        private readonly DeviceCommunicationDataFactory dataFactory;
        private readonly string name;
        private float coolantTemperature = 35f;
        private int fanRpm = MaxFanRpm / 2;
        private int pumpRpm;
        private RgbColor ledColor = RgbColor.WhiteColor;

        public ValvoNiaCoolerMock(string pid, string serial)
        {
            this.Instance = new DeviceInstance(pid, "1b1c", serial);
            this.dataFactory = new DeviceCommunicationDataFactory(this.Instance, parser);
            this.name = DeviceNameRegistry.GetDeviceName(this.Instance.DeviceTypeInfo) ?? pid;
            this.SetPumpMode(ValvoNiaPumpMode.Quiet);
        }

        public DeviceInstance Instance { get; private set; }

        /// <summary>
        /// Temperature as a float, fan and pump speeds as ushort RPM, the LED colour as its three
        /// bytes.
        /// </summary>
        public DeviceCommunicationData[] Read()
        {
            double settlingPoint = 26 + (16 * (1 - (0.6 * this.fanRpm / MaxFanRpm) - (0.4 * this.pumpRpm / MaxPumpRpm)));
            this.coolantTemperature += (float)((settlingPoint - this.coolantTemperature) / 2);
            return new[]
            {
                this.dataFactory.CreateData(this.name, ValvoNiaSensorType.DeviceName),
                this.dataFactory.CreateData(this.coolantTemperature, ValvoNiaSensorType.Temperature),
                this.dataFactory.CreateData((ushort)this.fanRpm, ValvoNiaSensorType.FanRpm),
                this.dataFactory.CreateData((ushort)this.pumpRpm, ValvoNiaSensorType.PumpRpm),
                this.dataFactory.CreateData("1.0.0", ValvoNiaSensorType.FirmwareVersion),
                this.dataFactory.CreateData(this.ledColor.ToByteArray(), ValvoNiaSensorType.LedColor),
            };
        }

        /// <summary>
        /// FanMode and PumpMode carry the mode in byte 0; FanRpm and PumpRpm an int RPM; Led the
        /// main colour in bytes 0-2. Other controllers change nothing here.
        /// </summary>
        public void Process(DeviceCommunicationData data)
        {
            switch (parser.GetEnumValue<ValvoNiaControllerType>(data.DevicePathToken))
            {
                case ValvoNiaControllerType.FanMode:
                    this.SetFanMode((ValvoNiaFanMode)data.Data[0]);
                    break;
                case ValvoNiaControllerType.FanRpm:
                    this.fanRpm = Math.Max(0, Math.Min(MaxFanRpm, data.Data.ConvertIntFromBytes()));
                    break;
                case ValvoNiaControllerType.PumpMode:
                    this.SetPumpMode((ValvoNiaPumpMode)data.Data[0]);
                    break;
                case ValvoNiaControllerType.PumpRpm:
                    this.pumpRpm = Math.Max(0, Math.Min(MaxPumpRpm, data.Data.ConvertIntFromBytes()));
                    break;
                case ValvoNiaControllerType.Led:
                    this.ledColor = new RgbColor(data.Data[0], data.Data[1], data.Data[2]);
                    break;
            }
        }

        /// <summary>
        /// Custom and Fixed keep the speed that the last RPM request set.
        /// </summary>
        public void SetFanMode(ValvoNiaFanMode mode)
        {
            switch (mode)
            {
                case ValvoNiaFanMode.Quiet:
                    this.fanRpm = MaxFanRpm * 35 / 100;
                    break;
                case ValvoNiaFanMode.Default:
                case ValvoNiaFanMode.Balanced:
                    this.fanRpm = MaxFanRpm / 2;
                    break;
                case ValvoNiaFanMode.Performance:
                    this.fanRpm = MaxFanRpm * 3 / 4;
                    break;
                case ValvoNiaFanMode.Max:
                    this.fanRpm = MaxFanRpm;
                    break;
            }
        }

        public void SetLedColor(RgbColor color)
        {
            this.ledColor = color;
        }

        private void SetPumpMode(ValvoNiaPumpMode mode)
        {
            this.pumpRpm = mode == ValvoNiaPumpMode.Performance ? MaxPumpRpm * 9 / 10 : MaxPumpRpm * 2 / 3;
        }
    }
}
