/*
 * Turns device readings into debug log lines. Visit forwards each DeviceCommunicationData to the
 * inherited DoHandleDeviceData, and the Handle... overrides below are the per-device-family hooks
 * of that base class. Each override reads enum fields from the data's DevicePathToken through that
 * family's parser singleton. It then picks a decoding of the raw Data bytes by sensor type,
 * formats one line naming the family, sensor and value, and hands it to DoLog. A sensor type with
 * no decoding case keeps the placeholder text, so such a reading still yields a line.
 */
using System;

using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.ValvoNia;
using CyvaVan.Common.Shared.DataSerialization.Barbuda;
using CyvaVan.Common.Shared.DataSerialization.CpuId;
using CyvaVan.Common.Shared.DataSerialization.Coolit;
using CyvaVan.Common.Shared.DataSerialization.Zalvivo;
using CyvaVan.Common.Shared.DataSerialization.PowerSupplyUnit;
using CyvaVan.Common.Shared.DataSerialization.Robbins;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Extensions;
using CyvaVan.Common.Shared.Logger;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;
using CyvaVan.Common.DevicesDefinitions.CpuId;
using CyvaVan.Common.DevicesDefinitions.Coolit;
using CyvaVan.Common.DevicesDefinitions.Zalvivo;
using CyvaVan.Common.DevicesDefinitions.PowerSupplyUnit;
using CyvaVan.Common.DevicesDefinitions.Robbins;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;

namespace CyvaVan.Service.Utils
{
    internal class SensorDataLogger : DeviceDataHandlerBase, ISensorVisitor
    {
        #region Constants

        /// <summary>
        /// Logged in place of a value when a sensor type has no matching case or its case assigns
        /// nothing; decoding errors throw instead of producing this text.
        /// </summary>
        private const string DefaultValue = "<not parsed>";

        #endregion Constants

        #region Private data

        private readonly ILog logger;
        #endregion Private data

        #region Construction

        public SensorDataLogger(ISettingsShared settings)
        {
            logger     = this.CreateLogger();
            this.Settings = settings;
        }
        #endregion Construction

        /// <summary>
        /// Single exit point for every line built below; each one is written at debug level.
        /// </summary>
        private void DoLog(String str)
        {
            logger.Debug(str);
        }

        #region Public Properties

        public ISettingsShared Settings { get; private set; }
        #endregion Public Properties

        #region ISensorVisitor methods

        /// <summary>
        /// The only visitor entry point; it adds nothing itself and leaves the choice of handler to
        /// the inherited DoHandleDeviceData.
        /// </summary>
        public void Visit(DeviceCommunicationData communicationData)
        {
            DoHandleDeviceData(communicationData);
        }

        #endregion ISensorVisitor methods

        #region Private Methods

        /// <summary>
        /// Fixed two decimals with rounding, the current culture's decimal separator and no digit
        /// grouping: 41.678 gives "41.68", 1234.5 gives "1234.50".
        /// </summary>
        private string DoubleToString(double val)
        {
            return val.ToString("0.00");
        }
        #endregion Private Methods

        #region DeviceDataHandlerBase overrides

        protected override void HandleHXPsuData(DeviceCommunicationData data)
        {
            // Sensor type and page address are two separate readings of the same path token.
            PowerSupplyUnitSensorType sensorType = PowerSupplyUnitPathTokenParser.Instance.GetEnumValue<PowerSupplyUnitSensorType>(data.DevicePathToken);
            PowerSupplyUnitPageAddress pageAddress = PowerSupplyUnitPathTokenParser.Instance.GetEnumValue<PowerSupplyUnitPageAddress>(data.DevicePathToken);
            string strValue = DefaultValue;

            switch (sensorType)
            {
                case PowerSupplyUnitSensorType.Current:
                case PowerSupplyUnitSensorType.Power:
                case PowerSupplyUnitSensorType.Temperature:
                case PowerSupplyUnitSensorType.Voltage:
                case PowerSupplyUnitSensorType.CommandVoltage:
                case PowerSupplyUnitSensorType.Firmware:
                case PowerSupplyUnitSensorType.FirmwareDateCode:
                case PowerSupplyUnitSensorType.HotSpotTemperature:
                case PowerSupplyUnitSensorType.OutputPower:
                case PowerSupplyUnitSensorType.Ambient:
                case PowerSupplyUnitSensorType.FanSpeed:
                    // All eleven types here share the double decoding, including Firmware and
                    // FirmwareDateCode, so those also print with two decimals.
                    strValue = DoubleToString(ByteDataDeserializer.ConvertDoubleFromBytes(data.Data));
                    break;
                case PowerSupplyUnitSensorType.Vendor:
                    strValue = ByteDataDeserializer.ConvertStringFromBytes(data.Data);
                    break;
                case PowerSupplyUnitSensorType.FanMode:
                    strValue = ByteDataDeserializer.ConvertIntFromBytes(data.Data).ToString();
                    break;
            }

            // Both enums print by member name, so a reading of 41.678 logs as HX PSU
            // <sensor>[<page>] = 41.68.
            string logString = String.Format("HX PSU {0}[{1}] = {2}", sensorType, pageAddress, strValue);
            DoLog(logString);
        }

        protected override void HandleCpuIdData(DeviceCommunicationData data)
        {
            CpuIdDeviceSensorType sensorType = CpuIdDevicePathTokenParser.Instance.GetEnumValue<CpuIdDeviceSensorType>(data.DevicePathToken);
            CpuIdDeviceType deviceType = CpuIdDevicePathTokenParser.Instance.GetEnumValue<CpuIdDeviceType>(data.DevicePathToken);
            string strValue = DefaultValue;

            // CpuName is the only text reading; every other sensor type takes the default branch,
            // so no CpuId reading falls back to the placeholder.
            switch (sensorType)
            {
                case CpuIdDeviceSensorType.CpuName:
                    strValue = "Device Name=" + ByteDataDeserializer.ConvertStringFromBytes(data.Data);
                    break;
                default:
                    double value = ByteDataDeserializer.ConvertFloatFromBytes(data.Data);
                    // The same byte array yields both a label and a float, which is widened to
                    // double for formatting; a label L with 55.5 logs as L=55.50.
                    strValue = String.Format("{0}={1}", ByteDataDeserializer.ConvertNameFromBytes<float>(data.Data), DoubleToString(value));
                    break;
            }

            // Device type and sensor type come from the same token and are joined with a dot.
            string logString = String.Format("CpuId {0}.{1}: {2}", deviceType, sensorType, strValue);
            DoLog(logString);
        }

        protected override void HandleZalvivoData(DeviceCommunicationData data)
        {
            ZalvivoSensorType sensorType = ZalvivoPathTokenParser.Instance.GetEnumValue<ZalvivoSensorType>(data.DevicePathToken);
            ZalvivoPageType pageAddress = ZalvivoPathTokenParser.Instance.GetEnumValue<ZalvivoPageType>(data.DevicePathToken);
            string strValue = DefaultValue;

            // Name is text, and the listed fan, temperature, voltage, current and light readings
            // are doubles; FanMode prints as a ZalvivoFanModeType member name and Temp1Channel as
            // a single byte's number.
            switch (sensorType)
            {
                case ZalvivoSensorType.Name:
                    strValue = ByteDataDeserializer.ConvertStringFromBytes(data.Data);
                    break;
                case ZalvivoSensorType.Fan1SpeedTarget:
                case ZalvivoSensorType.Fan2SpeedTarget:
                case ZalvivoSensorType.Fan1Speed:
                case ZalvivoSensorType.Fan2Speed:
                case ZalvivoSensorType.TemperatureAmbient:
                case ZalvivoSensorType.TemperatureExternal1:
                case ZalvivoSensorType.TemperatureExternal2:
                case ZalvivoSensorType.TemperatureExternal3:
                case ZalvivoSensorType.InputVoltage:
                case ZalvivoSensorType.OutputVoltage:
                case ZalvivoSensorType.OutputCurrent:
                case ZalvivoSensorType.AmbientLightSensor:
                    strValue = DoubleToString(ByteDataDeserializer.ConvertDoubleFromBytes(data.Data));
                    break;

                case ZalvivoSensorType.FanMode:
                    strValue = ByteDataDeserializer.ConvertEnumFromBytes<ZalvivoFanModeType>(data.Data).ToString();
                    break;

                case ZalvivoSensorType.Temp1Channel:
                    strValue = ByteDataDeserializer.ConvertSingleByteFromBytes(data.Data).ToString();
                    break;
            }

            string logString = String.Format("Zalvivo {0}[{1}] = {2}", sensorType, pageAddress, strValue);
            DoLog(logString);
        }
        protected override void HandleAsetekData(DeviceCommunicationData data)
        {
            ValvoNiaPathTokenParser parser = ValvoNiaPathTokenParser.Instance;
            ValvoNiaSensorType sensorType = parser.GetEnumValue<ValvoNiaSensorType>(data.DevicePathToken);
            string strValue = DefaultValue;

            switch (sensorType)
            {
                case ValvoNiaSensorType.Temperature:
                    strValue = DoubleToString(ByteDataDeserializer.ConvertFloatFromBytes(data.Data));
                    break;
                case ValvoNiaSensorType.FanSpeed:
                case ValvoNiaSensorType.PumpSpeed:
                    // BitConverter reads the first two bytes in machine byte order and ignores the
                    // rest; fewer than two bytes throws. On a little-endian machine 0xB8 0x0B
                    // gives 3000.
                    strValue = BitConverter.ToUInt16(data.Data, 0).ToString();
                    break;
                // Version and StateLed assign nothing, so they log the placeholder.
                case ValvoNiaSensorType.Version:
                    break;
                case ValvoNiaSensorType.StateLed:
                    break;
            }

            string logString = String.Format("ValvoNia {0} = {1}", sensorType, strValue);
            DoLog(logString);
        }

        protected override void HandleCoolitData(DeviceCommunicationData data)
        {
            CoolitPathTokenParser parser = CoolitPathTokenParser.Instance;
            CoolitSensorAddress address = parser.GetEnumValue<CoolitSensorAddress>(data.DevicePathToken);
            CoolitSensorType sensorType = parser.GetEnumValue<CoolitSensorType>(data.DevicePathToken);
            string strValue = DefaultValue;

            switch (sensorType)
            {
                case CoolitSensorType.Speed:
                case CoolitSensorType.Present:
                    // Speed and Present read a 4-byte signed integer from the start of Data; fewer
                    // than four bytes throws.
                    strValue = BitConverter.ToInt32(data.Data, 0).ToString();
                    break;
                case CoolitSensorType.Vendor:
                    // Vendor is decoded as a double, not as text.
                    strValue = DoubleToString(ByteDataDeserializer.ConvertDoubleFromBytes(data.Data));
                    break;
                // PwmChipAddress, PwmPort and Temperature leave the placeholder.
                case CoolitSensorType.PwmChipAddress:
                    break;
                case CoolitSensorType.PwmPort:
                    break;
                case CoolitSensorType.Temperature:
                    break;
            }

            // Labels the physical unit as Pid/SerialNumber so readings from several units can be
            // told apart; DeviceInfo and its DeviceTypeInfo must be non-null or this line throws.
            string devicePath = data.DeviceInfo.DeviceTypeInfo.Pid + "/" + data.DeviceInfo.SerialNumber;
            string logString = String.Format("Coolit '{0}' {1}[{2}] = {3}", devicePath, sensorType, address, strValue);
            DoLog(logString);
        }

        protected override void HandleRobbinsPSUData(DeviceCommunicationData data)
        {
            RobbinsPsuPathTokenParser parser = RobbinsPsuPathTokenParser.Instance;
            RobbinsPsuSensorType sensorType = parser.GetEnumValue<RobbinsPsuSensorType>(data.DevicePathToken);
            string strValue = DefaultValue;

            switch (sensorType)
            {
                case RobbinsPsuSensorType.Brightness:
                    // Brightness reads an 8-byte double straight from Data instead of going
                    // through ByteDataDeserializer.
                    strValue = DoubleToString(BitConverter.ToDouble(data.Data, 0));
                    break;
                case RobbinsPsuSensorType.Color:
                    // Color rounds to a whole number with Math.Round's default round-half-to-even,
                    // so 2.5 logs as 2 and 3.5 as 4; ColorToSet keeps the placeholder.
                    strValue = Math.Round(BitConverter.ToDouble(data.Data, 0), 0).ToString();
                    break;
                case RobbinsPsuSensorType.ColorToSet:
                    break;
            }

            string logString = String.Format("RobbinsPSU {0} = {1}", sensorType, strValue);
            DoLog(logString);
        }

        protected override void HandleBarbudaData(DeviceCommunicationData data)
        {
            var parser = BarbudaPathTokenParser.Instance;
            var sensorType = parser.GetEnumValue<BarbudaSensorType>(data.DevicePathToken);
            string strValue = DefaultValue;

            switch (sensorType)
            {
                case BarbudaSensorType.AmbientTemperatureFixRPM:
                case BarbudaSensorType.AmbientTemperatureOptRPM:
                    // The two ambient-temperature RPM types read the first two bytes as an
                    // unsigned 16-bit integer in machine order, while RPM and Temperature use the
                    // double decoding and Firmware and Name are text.
                    strValue = BitConverter.ToUInt16(data.Data, 0).ToString();
                    break;
                case BarbudaSensorType.RPM:
                case BarbudaSensorType.Temperature:
                    strValue = DoubleToString(ByteDataDeserializer.ConvertDoubleFromBytes(data.Data));
                    break;
                case BarbudaSensorType.Firmware:
                case BarbudaSensorType.Name:
                    strValue = ByteDataDeserializer.ConvertStringFromBytes(data.Data);
                    break;
            }
            // Same Pid/SerialNumber label as the Coolit handler, with the same non-null
            // requirement on DeviceInfo.
            var devicePath = data.DeviceInfo.DeviceTypeInfo.Pid + "/" + data.DeviceInfo.SerialNumber;
            var logString = String.Format("Barbuda '{0}' {1} = {2}", devicePath, sensorType, strValue);
            DoLog(logString);
        }

        #endregion DeviceDataHandlerBase overrides
    }
}
