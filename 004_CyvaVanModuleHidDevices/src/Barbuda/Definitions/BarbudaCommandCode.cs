/*
 * Lists the command bytes for Barbuda devices, each with a Description; the byte underlying type
 * lets a member be sent as one byte. Codes 1 to 7 have the same names and values as in the Antigua
 * command enum. Temperature and voltage reads start at 16, fan commands at 32 and LED commands at
 * 48, and the LED values match the Antigua LED block.
 */
using System.ComponentModel;

namespace CyvaVan.Module.HidDevices.Barbuda.Definitions
{
	public enum BarbudaCommandCode : byte
	{
		[Description("Checks device alive status")]
		READ_STATUS = 1,
		[Description("Reads current firmware version")]
		READ_FIRMWARE_VERSION = 2,
		[Description("Returns 4-bytes device ID")]
		READ_DEVICE_ID = 3,
		[Description("Set to device personal 4-byte length ID number")]
		WRITE_DEVICE_ID = 4,
		[Description("Enters firmware update mode")]
		START_FIRMWARE_UPDATE = 5,
		[Description("Reads current bootloader version")]
		READ_BOOTLOADER_VERSION = 6,
		[Description("Writes factory testing mode flag")]
		WRITE_TEST_FLAG = 7,
		[Description("Reads information about temperature sensors connections")]
		READ_TEMPERATURE_MASK = 16,
		/// <summary>
		/// Implicit values count on from 16: READ_TEMPERATURE_VALUE is 17 and READ_VOLTAGE_VALUE is
		/// 18.
		/// </summary>
		[Description("Reads concrete temperature sensor value")]
		READ_TEMPERATURE_VALUE,
		[Description("Read particular voltage channel value")]
		READ_VOLTAGE_VALUE,
		[Description("Reads information about fan connections")]
		READ_FAN_MASK = 32,
		/// <summary>
		/// Fan members count on from 32, so WRITE_FAN_CURVE is 37 and WRITE_FAN_FORCE_3PIN_MODE is
		/// 39.
		/// </summary>
		[Description("Reads concrete fan speed ")]
		READ_FAN_SPEED,
		[Description("Return concrete fan power level ")]
		READ_FAN_POWER,
		[Description("Writes concrete fan power")]
		WRITE_FAN_POWER,
		[Description("Writes concrete fan speed")]
		WRITE_FAN_SPEED,
		[Description("Writes temperature and fan speed dependency for concrete sensor")]
		WRITE_FAN_CURVE,
		[Description("Writes external temperature value associated with fan")]
		WRITE_FAN_EXTERNAL_TEMP,
		[Description("Force 3pin mode for fans")]
		WRITE_FAN_FORCE_3PIN_MODE,
		[Description("Read available LED strips")]
		READ_LED_STRIP_MASK = 48,
		[Description("Writes RGB LED color")]
		WRITE_LED_RGB_VALUE = 49,
		/// <summary>
		/// LED members count on from 49 and end with WRITE_LED_PORT_TYPE at 59.
		/// </summary>
		[Description("Writes one of RGB  colors to RGB array")]
		WRITE_LED_COLOR_VALUES,
		[Description("Display RGB array on LED strip")]
		WRITE_LED_TRIGGER,
		[Description("Clear RGB array and LED strip")]
		WRITE_LED_CLEAR,
		[Description("Add new group to LED strip")]
		WRITE_LED_GROUP_SET,
		[Description("Send external temperature value to particular LED group")]
		WRITE_LED_EXTERNAL_TEMP,
		[Description("Clear all groups")]
		WRITE_LED_GROUPS_CLEAR,
		[Description("Set LED strip to one of modes")]
		WRITE_LED_MODE,
		[Description("Set global LED strip brightness")]
		WRITE_LED_BRIGHTNESS,
		[Description("Set LED count per LEDStrip")]
		WRITE_LED_COUNT,
		[Description("Set LED port type")]
		WRITE_LED_PORT_TYPE
	}
}
