/*
 * Temperature sensor port states as bytes: 0 when no sensor is connected, 1 when one was detected.
 */
using System.ComponentModel;

namespace CyvaVan.Module.HidDevices.Barbuda.Definitions
{
	public enum BarbudaTempStateCode : byte
	{
		[Description("There is no temperature sensor connected to the appropriate port")]
		TEMP_SENSOR_STATE_UNAVAILABLE,
		[Description("Temperature sensor has been successfully detected")]
		TEMP_SENSOR_STATE_AVAILABLE
	}
}
