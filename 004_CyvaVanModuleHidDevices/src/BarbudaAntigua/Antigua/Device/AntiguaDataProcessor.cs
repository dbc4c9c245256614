/*
 * Turns each reader and writer call into one request-and-response exchange with the device. Each
 * method builds a command report with AntiguaOutputBufferBuilder and sends it through the
 * communication handler, waiting afterwards if the builder asks for a delay. It then reads one
 * input report and checks its status, throwing BarbudaAntiguaStatusCodeException unless the status
 * is Success. Every write is followed by exactly one read, so responses stay paired with their
 * requests. Brightness writes are first checked against a per-device commands cache, and writing
 * the port type is skipped for the default strip mode.
 */
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Antigua;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Module.HidDevices.Antigua.Definitions;
using CyvaVan.Module.HidDevices.Antigua.Definitions.Led;
using CyvaVan.Module.HidDevices.Antigua.Device;
using CyvaVan.Module.HidDevices.Antigua.Interface;

namespace CyvaVan.Module.HidDevices.BarbudaAntigua.Antigua.Device
{
	internal class AntiguaDataProcessor : IAntiguaDataReader, IAntiguaDataWriter
	{
		private readonly AntiguaHidCommunicationHandler hidCommunicationHandler;
		private readonly System.Action beforeEnterBootloader;
		private readonly AntiguaCommandsCache commandsCache;

		public AntiguaDataProcessor(AntiguaHidCommunicationHandler hidCommunicationHandler, System.Action beforeEnterBootloader)
		{
			this.hidCommunicationHandler = hidCommunicationHandler;
			// The cache is looked up by the handler's HID device, and WriteLedBrightness consults
			// it before sending anything.
			this.commandsCache = AntiguaHidDeviceCommandsCachePool.GetCache(hidCommunicationHandler.HidDevice);
			this.beforeEnterBootloader = beforeEnterBootloader;
		}

		public BarbudaAntiguaOutputReportStatus ReadStatus()
		{
			// The response is read without ReadVerifyInputBufferData, so a non-success status is
			// returned to the caller instead of being thrown.
			WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(AntiguaCommandCode.READ_STATUS));
			var inputBufferData = hidCommunicationHandler.ReadInputBufferData();
			return inputBufferData.GetReportStatus();
		}

		public string ReadFirmwareVersion()
		{
			WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(AntiguaCommandCode.READ_FIRMWARE_VERSION));
			// The response is checked first, and only then is the three-part version decoded from
			// its payload.
			return ReadVerifyInputBufferData().GetThreePositionVersion().ToString();
		}

		public string ReadBootloaderVersion()
		{
			WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(AntiguaCommandCode.READ_BOOTLOADER_VERSION));
			return ReadVerifyInputBufferData().GetTwoPositionVersion().ToString();
		}

		public uint ReadDeviceId()
		{
			WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(AntiguaCommandCode.READ_DEVICE_ID));
			return ReadVerifyInputBufferData().GetDeviceId();
		}

		public void WriteDeviceId(uint value)
		{
			WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(AntiguaCommandCode.WRITE_DEVICE_ID).SetDeviceId(value));
			ReadVerifyInputBufferData();
		}

		public void EnterBootloader()
		{
			// The callback runs before START_FIRMWARE_UPDATE is sent, so the caller can prepare
			// before the device leaves normal mode.
			beforeEnterBootloader();
			WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(AntiguaCommandCode.START_FIRMWARE_UPDATE));
			ReadVerifyInputBufferData();
		}

		public void WriteTestFlag(bool value)
		{
			// true is sent as 1 and false as 0 in the value field.
			WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(AntiguaCommandCode.WRITE_TEST_FLAG).SetValue((byte)(value ? 1 : 0)));
			ReadVerifyInputBufferData();
		}

		public LedStripStateCode[] ReadLedStripState()
		{
			WriteOutputBufferBuilderData(CreateOutputBuilderForCommand(AntiguaCommandCode.READ_LED_STRIP_MASK));
			return ReadVerifyInputBufferData().GetLedStripMask();
		}

		public void WriteLedColorValue(AntiguaLedStripIndexType stripIndex, byte ledIndex, RgbColor color)
		{
			WriteLedRGBValue(stripIndex, ledIndex, color.Red, color.Green, color.Blue);
		}

		public void WriteLedRGBValue(AntiguaLedStripIndexType stripIndex, byte ledIndex, byte r, byte g, byte b)
		{
			// The strip index, LED index and RGB bytes all go into the same report, and a failure
			// status for any of them throws.
			WriteOutputBufferBuilderData(
				CreateOutputBuilderForCommand(AntiguaCommandCode.WRITE_LED_RGB_VALUE)
					.SetLedStripeIndex(stripIndex)
					.SetValue(ledIndex)
					.SetRGBColor(r, g, b));
			ReadVerifyInputBufferData();
		}

		public void WriteLedSequenceColor(AntiguaLedStripIndexType stripIndex, BarbudaAntiguaLedCommand command)
		{
			WriteOutputBufferBuilderData(
				CreateOutputBuilderForCommand(AntiguaCommandCode.WRITE_LED_COLOR_VALUES)
				.SetLedStripeIndex(stripIndex)
				.SetLedSequence(command));
			ReadVerifyInputBufferData();
		}

		public void WriteLedTrigger(AntiguaLedStripIndexType index)
		{
			WriteOutputBufferBuilderData(
				CreateOutputBuilderForCommand(AntiguaCommandCode.WRITE_LED_TRIGGER)
					.SetLedStripeIndex(index));
			ReadVerifyInputBufferData();
		}

		public void WriteLedTriggerAll()
		{
			WriteOutputBufferBuilderData(
				CreateOutputBuilderForCommand(AntiguaCommandCode.WRITE_LED_TRIGGER)
					.SetValue(255));
			// The fixed 50 ms wait comes on top of any builder delay and blocks before the
			// response is read.
			Task.Delay(50).Wait();
			ReadVerifyInputBufferData();
		}

		public void WriteLedClear(AntiguaLedStripIndexType index)
		{
			WriteOutputBufferBuilderData(
				CreateOutputBuilderForCommand(AntiguaCommandCode.WRITE_LED_CLEAR)
					.SetLedStripeIndex(index));
			ReadVerifyInputBufferData();
		}

		public byte WriteLedGroupSet(AntiguaLedStripIndexType index, BarbudaAntiguaGroupLedCommand command)
		{
			WriteOutputBufferBuilderData(
				CreateOutputBuilderForCommand(AntiguaCommandCode.WRITE_LED_GROUP_SET)
					.SetLedStripeIndex(index)
					.SetGroupLed(command));
			// The group index comes from the checked response to this command.
			return ReadVerifyInputBufferData().GetGroupIndex();
		}

		public void WriteLedExternalTemperature(AntiguaLedStripIndexType index, byte groupIndex, double value)
		{
			WriteOutputBufferBuilderData(
				CreateOutputBuilderForCommand(AntiguaCommandCode.WRITE_LED_EXTERNAL_TEMP)
					.SetLedStripeIndex(index)
					.SetValue(groupIndex)
					.SetExternalTemperature(value));
			ReadVerifyInputBufferData();
		}

		public void WriteLedGroupsClear(AntiguaLedStripIndexType index)
		{
			WriteOutputBufferBuilderData(
				CreateOutputBuilderForCommand(AntiguaCommandCode.WRITE_LED_GROUPS_CLEAR)
					.SetLedStripeIndex(index));
			ReadVerifyInputBufferData();
		}

		public void WriteLedMode(AntiguaLedStripIndexType index, BarbudaAntiguaLedMode mode)
		{
			WriteOutputBufferBuilderData(
				CreateOutputBuilderForCommand(AntiguaCommandCode.WRITE_LED_MODE)
					.SetLedStripeIndex(index)
					.SetValue((byte)mode));
			ReadVerifyInputBufferData();
		}

		public void WriteLedBrightness(AntiguaLedStripIndexType index, byte value)
		{
			var canSetBrightness = commandsCache.CanSetBrightness(index, value);
			// When the cache returns false, nothing is sent and no response is read, so the call
			// does nothing.
			if (canSetBrightness)
			{
				WriteOutputBufferBuilderData(
					CreateOutputBuilderForCommand(AntiguaCommandCode.WRITE_LED_BRIGHTNESS)
						.SetLedStripeIndex(index)
						.SetValue(value));
				ReadVerifyInputBufferData();
			}
		}

		public void WriteLedCount(AntiguaLedStripIndexType index, byte value)
		{
			WriteOutputBufferBuilderData(
				CreateOutputBuilderForCommand(AntiguaCommandCode.WRITE_LED_COUNT)
					.SetLedStripeIndex(index)
					.SetValue(value));
			ReadVerifyInputBufferData();
		}

		public void WritePortType(AntiguaLedStripIndexType index, LedStripMode mode)
		{
			// The default mode sends no command at all.
			if (mode == default(LedStripMode))
			{
				return;
			}
			byte portType;
			// Pump maps to port type 2, and any other non-default mode maps to 1.
			switch (mode)
			{
				case LedStripMode.Pump:
					portType = 2;
					break;
				default:
					portType = 1;
					break;
			}
			WriteOutputBufferBuilderData(
				CreateOutputBuilderForCommand(AntiguaCommandCode.WRITE_LED_PORT_TYPE)
					.SetLedStripeIndex(index)
					.SetValue(portType));
			ReadVerifyInputBufferData();
		}

		private void WriteOutputBufferBuilderData(AntiguaOutputBufferBuilder builder)
		{
			hidCommunicationHandler.WriteOutputBufferBuilderData(builder);
			// Delay is an int passed to Task.Delay, so it is in milliseconds, and the wait blocks
			// the calling thread.
			if (builder.Delay > 0)
			{
				Task.Delay(builder.Delay).Wait();
			}
		}

		private AntiguaOutputBufferBuilder CreateOutputBuilderForCommand(AntiguaCommandCode code)
		{
			return AntiguaOutputBufferBuilder.CreateOutputBuilderForCommand(code);
		}

		private AntiguaInputBufferData ReadVerifyInputBufferData()
		{
			// Exactly one input report is read per request, and any status other than Success
			// throws, carrying that status.
			var inputBufferData = hidCommunicationHandler.ReadInputBufferData();
			var status = inputBufferData.GetReportStatus();
			if (status != BarbudaAntiguaOutputReportStatus.Success)
			{
				throw new BarbudaAntiguaStatusCodeException(status);
			}
			return inputBufferData;
		}
	}
}
