/*
 * Lists the command bytes for Antigua devices, each tagged with a Description of its action. The
 * enum's underlying type is byte, so a member casts straight to one byte. Codes 1 to 7 cover
 * status, versions, device ID, firmware update and the test flag, and the LED commands start at
 * 48.
 */
using System.ComponentModel;

namespace CyvaVan.Module.HidDevices.Antigua.Definitions
{
	public enum AntiguaCommandCode : byte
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
		[Description("Read available LED strips")]
		READ_LED_STRIP_MASK = 48,
		[Description("Writes RGB LED color")]
		WRITE_LED_RGB_VALUE = 49,
		/// <summary>
		/// Members from here on carry no explicit value, so each is one more than the previous:
		/// WRITE_LED_COLOR_VALUES is 50, and WRITE_LED_PORT_TYPE ends the list at 59.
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
