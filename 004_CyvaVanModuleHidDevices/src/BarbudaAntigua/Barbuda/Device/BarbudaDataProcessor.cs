/*
 * Sends one command at a time to a HID device and reads back one reply for each. Each public
 * method builds an output buffer for a command code, writes it through the shared communication
 * handler, waits, then reads a single input buffer and pulls a value out of it. Every reply except
 * the one in ReadStatus goes through a status check that throws on anything other than SUCCESS.
 * Fan writes and brightness writes first ask a cache, looked up by the handler's HID device,
 * whether to send; when it declines, nothing is written or read. EnterBootloader runs a
 * caller-supplied callback before its command goes out.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Module.HidDevices.Antigua.Definitions.Led;
using CyvaVan.Module.HidDevices.Barbuda.Definitions;
using CyvaVan.Module.HidDevices.Barbuda.Device;
using CyvaVan.Module.HidDevices.Barbuda.Interface;

namespace CyvaVan.Module.HidDevices.BarbudaAntigua.Barbuda.Device
{
    /// <summary>
    /// Implements both the reader and the writer interfaces over the same handler, so reads and
    /// writes on one instance share the same request/reply channel.
    /// </summary>
    class BarbudaDataProcessor : IBarbudaDataReader, IBarbudaDataWriter
    {
        #region Private fields

        /// <summary>
        /// Every write and read in this class goes through this handler.
        /// </summary>
        private readonly BarbudaHidCommunicationHandler hidCommunicationHandler;
        /// <summary>
        /// Invoked by EnterBootloader before the firmware-update command is written.
        /// </summary>
        private readonly Action beforeEnterBootloader;
        /// <summary>
        /// Decides whether fan and brightness writes are actually sent.
        /// </summary>
        private readonly BarbudaCommandsCache commandsCache;

        #endregion

        #region Object lifecycle

        public BarbudaDataProcessor(BarbudaHidCommunicationHandler hidCommunicationHandler, Action beforeEnterBootloader)
        {
            this.hidCommunicationHandler = hidCommunicationHandler;
            // The cache is keyed on the handler's HidDevice, so the handler must already be
            // non-null when this runs.
            commandsCache = BarbudaHidDeviceCommandsCachePool.GetCache(hidCommunicationHandler.HidDevice);
            this.beforeEnterBootloader = beforeEnterBootloader;
        }

        #endregion

        #region IBarbudaDataReader implementation

        /// <summary>
        /// Reads the reply without the status check, so a non-SUCCESS status is returned to the
        /// caller instead of being thrown.
        /// </summary>
        public BarbudaAntiguaOutputReportStatus ReadStatus()
        {
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.READ_STATUS));
            var response = hidCommunicationHandler.ReadInputBufferData();
            return response.GetReportStatus();
        }

        public string ReadFirmwareVersion()
        {
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.READ_FIRMWARE_VERSION));
            // The reply must carry SUCCESS, or BarbudaAntiguaStatusCodeException is thrown before
            // the version is extracted and turned into a string.
            return ReadVerifyInputBufferData().GetThreePositionVersion().ToString();
        }

        public string ReadBootloaderVersion()
        {
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.READ_BOOTLOADER_VERSION));
            return ReadVerifyInputBufferData().GetTwoPositionVersion().ToString();
        }

        public UInt32 ReadDeviceId()
        {
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.READ_DEVICE_ID));
            return ReadVerifyInputBufferData().GetDeviceId();
        }

        #endregion

        #region IBarbudaDataWriter implementation

        /// <summary>
        /// The device id is packed into the command buffer by the builder.
        /// </summary>
        public void WriteDeviceId(UInt32 value)
        {
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.WRITE_DEVICE_ID).SetDeviceId(value));
            // The reply carries no value here; it is read only so that a failure status surfaces
            // as an exception.
            ReadVerifyInputBufferData();
        }

        public void EnterBootloader()
        {
            // The callback runs before anything is sent, so it has already run even if the write
            // or the status check then fails.
            beforeEnterBootloader();
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.START_FIRMWARE_UPDATE));
            ReadVerifyInputBufferData();
        }

        public void WriteTestFlag(bool value)
        {
            // The flag is encoded in the value byte: true becomes 1 and false becomes 0.
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.WRITE_TEST_FLAG).SetValue((byte)(value ? 1 : 0)));
            ReadVerifyInputBufferData();
        }

        public BarbudaTempStateCode[] ReadTempState()
        {
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.READ_TEMPERATURE_MASK));
            return ReadVerifyInputBufferData().GetTempMask();
        }

        /// <summary>
        /// The temperature index selects which sensor the device reports; the value is decoded from
        /// the reply.
        /// </summary>
        public double ReadTempValue(BarbudaTempIndexType index)
        {
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.READ_TEMPERATURE_VALUE)
                .SetTempIndex(index));
            return ReadVerifyInputBufferData().GetTempValue();
        }

        public double ReadVoltageValue(BarbudaVoltageIndexType index)
        {
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.READ_VOLTAGE_VALUE)
                .SetVoltageIndex(index));
            return ReadVerifyInputBufferData().GetVoltageValue();
        }

        public BarbudaFanStateCode[] ReadFanState()
        {
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.READ_FAN_MASK));
            return ReadVerifyInputBufferData().GetFanMask();
        }

        public ushort ReadFanSpeed(BarbudaFanIndexType index)
        {
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.READ_FAN_SPEED).SetFanIndex(index));
            return ReadVerifyInputBufferData().GetFanSpeed();
        }

        public byte ReadFanPower(BarbudaFanIndexType index)
        {
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.READ_FAN_POWER).SetFanIndex(index));
            return ReadVerifyInputBufferData().GetFanPower();
        }

        public void WriteFanPower(BarbudaFanIndexType index, byte value)
        {
            var builder = CreateOutputBuilderForCommand(BarbudaCommandCode.WRITE_FAN_POWER).SetFanIndex(index).SetValue(value);
            // The cache sees the fully built buffer for this fan index. If it returns false, the
            // call returns silently, with no write and no reply read.
            if (commandsCache.CanSetFan(index, builder.BufferData))
            {
                WriteOutputBufferBuilderData(builder);
                ReadVerifyInputBufferData();
            }
        }

        public void WriteFanSpeed(BarbudaFanIndexType index, ushort value)
        {
            var builder = CreateOutputBuilderForCommand(BarbudaCommandCode.WRITE_FAN_SPEED).SetFanIndex(index).SetFanSpeed(value);
            // The speed command is gated by the same cache check as the power command. The
            // difference is that the speed goes in as a ushort through SetFanSpeed.
            if (commandsCache.CanSetFan(index, builder.BufferData))
            {
                WriteOutputBufferBuilderData(builder);
                ReadVerifyInputBufferData();
            }
        }

        public void WriteFanCurve(BarbudaTempIndexType tempIndex, BarbudaFanIndexType fanIndex, BarbudaFanSpeedTempPresetData presetData)
        {
            // The fan index, temperature index and curve preset all go into one buffer. That whole
            // buffer is what the cache is asked about.
            var builder = CreateOutputBuilderForCommand(BarbudaCommandCode.WRITE_FAN_CURVE)
                .SetFanIndex(fanIndex).SetTempIndex(tempIndex).SetFanCurveData(presetData);
            if (commandsCache.CanSetFan(fanIndex, builder.BufferData))
            {
                WriteOutputBufferBuilderData(builder);
                ReadVerifyInputBufferData();
            }
        }

        public void WriteFanExternalTemperature(BarbudaFanIndexType index, double value)
        {
            // The external temperature is written without a cache check, so each call sends a
            // command.
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.WRITE_FAN_EXTERNAL_TEMP)
                .SetFanIndex(index).SetExternalTemperature(value));
            ReadVerifyInputBufferData();
        }

        public void WriteFanForce3pinMode(bool value)
        {
            // The value byte is 1 or 0, as in WriteTestFlag.
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.WRITE_FAN_FORCE_3PIN_MODE)
                .SetValue((byte)(value ? 1 : 0)));
            ReadVerifyInputBufferData();
        }

        public LedStripStateCode[] ReadLedStripState()
        {
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.READ_LED_STRIP_MASK));
            return ReadVerifyInputBufferData().GetLedStripMask();
        }

        public void WriteLedColorValue(BarbudaLedStripIndexType stripIndex, byte ledIndex, CyvaVan.Common.Shared.Settings.RgbColor color)
        {
            // Splits the color into its three channels and reuses the RGB path, so both methods
            // send the same command.
            WriteLedRGBValue(stripIndex, ledIndex, color.Red, color.Green, color.Blue);
        }

        public void WriteLedRGBValue(BarbudaLedStripIndexType stripIndex, byte ledIndex, byte r, byte g, byte b)
        {
            // The LED index travels in the value byte, next to the strip index and the three color
            // bytes.
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.WRITE_LED_RGB_VALUE)
                .SetLedStripeIndex(stripIndex).SetValue(ledIndex).SetRGBColor(r, g, b));
            ReadVerifyInputBufferData();
        }

        public void WriteLedSequenceColor(BarbudaLedStripIndexType stripIndex, BarbudaAntiguaLedCommand command)
        {
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.WRITE_LED_COLOR_VALUES).SetLedStripeIndex(stripIndex).SetLedSequence(command));
            ReadVerifyInputBufferData();
        }

        public void WriteLedTrigger(BarbudaLedStripIndexType index)
        {
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.WRITE_LED_TRIGGER).SetLedStripeIndex(index));
            ReadVerifyInputBufferData();
        }
        public void WriteLedTriggerAll()
        {
            // Uses the value byte 0xff instead of a strip index with the same trigger command
            // code.
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.WRITE_LED_TRIGGER).SetValue(0xff));
            // Adds a fixed 240 ms wait on top of the post-write delay before reading the reply.
            // With a zero builder delay, the caller is blocked for about 50 + 240 = 290 ms.
            Task.Delay(240).Wait();
            ReadVerifyInputBufferData();
        }

        public void WriteLedClear(BarbudaLedStripIndexType index)
        {
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.WRITE_LED_CLEAR).SetLedStripeIndex(index));
            ReadVerifyInputBufferData();
        }

        public byte WriteLedGroupSet(BarbudaLedStripIndexType index, BarbudaAntiguaGroupLedCommand command)
        {
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.WRITE_LED_GROUP_SET).SetLedStripeIndex(index).SetGroupLed(command));
            // Returns the group index that the device puts in its reply. That index can then be
            // passed to WriteLedExternalTemperature.
            return ReadVerifyInputBufferData().GetGroupIndex();
        }

        public void WriteLedExternalTemperature(BarbudaLedStripIndexType index, byte groupIndex, double value)
        {
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.WRITE_LED_EXTERNAL_TEMP)
                .SetLedStripeIndex(index).SetValue(groupIndex).SetExternalTemperature(value));
            ReadVerifyInputBufferData();
        }

        public void WriteLedGroupsClear(BarbudaLedStripIndexType index)
        {
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.WRITE_LED_GROUPS_CLEAR).SetLedStripeIndex(index));
            ReadVerifyInputBufferData();
        }

        public void WriteLedMode(BarbudaLedStripIndexType index, BarbudaAntiguaLedMode mode)
        {
            // The mode enum is cast straight to byte, so its numeric values are what the device
            // receives.
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.WRITE_LED_MODE)
                .SetLedStripeIndex(index).SetValue((byte)mode));
            ReadVerifyInputBufferData();
        }

        public void WriteLedBrightness(BarbudaLedStripIndexType index, byte value)
        {
            // Brightness is gated on the strip index and the value. When the cache declines, the
            // method returns without any traffic.
            if (commandsCache.CanSetBrightness(index, value))
            {
                WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.WRITE_LED_BRIGHTNESS)
                    .SetLedStripeIndex(index).SetValue(value));
                ReadVerifyInputBufferData();
            }
        }

        public void WriteLedCount(BarbudaLedStripIndexType index, byte value)
        {
            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.WRITE_LED_COUNT)
                .SetLedStripeIndex(index).SetValue(value));
            ReadVerifyInputBufferData();
        }

        /// <summary>
        /// Translates the strip mode into a port-type byte before sending.
        /// </summary>
        public void WritePortType(BarbudaLedStripIndexType index, LedStripMode mode)
        {
            var value = 0;
            switch (mode)
            {
                case LedStripMode.None:
                    // None sends nothing at all, not even a command, so no reply is read.
                    return;
                // RGW maps to 2, and every other mode falls to the default of 1.
                case LedStripMode.RGW: value = 2; break;
                default: value = 1; break;
            }

            WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(BarbudaCommandCode.WRITE_LED_PORT_TYPE)
                .SetLedStripeIndex(index).SetValue((byte)value));
            ReadVerifyInputBufferData();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// After the write, the calling thread waits synchronously. The wait is the builder's Delay
        /// when it is positive, and 50 ms otherwise. For example, a Delay of 200 waits 200 ms,
        /// while 0 or a negative value waits 50 ms.
        /// </summary>
        private void WriteOutputBufferBuilderData(BarbudaOutputBufferBuilder builder)
        {
            hidCommunicationHandler.WriteOutputBufferBuilderData(builder);

            if (builder.Delay > 0)
            {
                Task.Delay(builder.Delay).Wait();
            }
            else
            {
                Task.Delay(50).Wait();
            }
        }

        /// <summary>
        /// Static pass-through to the builder's factory, so each call starts a fresh builder for
        /// the given code.
        /// </summary>
        private static BarbudaOutputBufferBuilder CreateOutputBuilderForCommand(BarbudaCommandCode code)
        {
            return BarbudaOutputBufferBuilder.CreateOutputBuilderForCommand(code);
        }

        /// <summary>
        /// Reads exactly one reply and throws BarbudaAntiguaStatusCodeException with the reported
        /// status unless it is SUCCESS. Callers therefore receive only successful replies.
        /// </summary>
        private BarbudaInputBufferData ReadVerifyInputBufferData()
        {
            var inputData = hidCommunicationHandler.ReadInputBufferData();
            var outputStatus = inputData.GetReportStatus();
            if (outputStatus != BarbudaAntiguaOutputReportStatus.SUCCESS)
            {
                throw new BarbudaAntiguaStatusCodeException(outputStatus);
            }
            return inputData;
        }

        #endregion
    }
}
