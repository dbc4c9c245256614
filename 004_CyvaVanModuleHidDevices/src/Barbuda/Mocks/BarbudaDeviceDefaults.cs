/*
 * Holds the default port masks a simulated Barbuda device starts with. There are six fan
 * positions, where positions 0 and 3 report 4-pin and position 1 reports 3-pin. There are four
 * temperature positions, where only position 1 has a sensor. The simulator copies both arrays when
 * it is built.
 */
using CyvaVan.Module.HidDevices.Barbuda.Definitions;

namespace CyvaVan.Module.HidDevices.Barbuda.Mocks
{
	internal static class BarbudaDeviceDefaults
	{
		public static readonly BarbudaFanStateCode[] FanStateMask = new BarbudaFanStateCode[6]
		{
			BarbudaFanStateCode.FAN_STATE_4PIN,
			BarbudaFanStateCode.FAN_STATE_3PIN,
			BarbudaFanStateCode.FAN_STATE_UNAVAILABLE,
			BarbudaFanStateCode.FAN_STATE_4PIN,
			BarbudaFanStateCode.FAN_STATE_UNAVAILABLE,
			BarbudaFanStateCode.FAN_STATE_UNAVAILABLE
		};

		public static readonly BarbudaTempStateCode[] TempStateMask = new BarbudaTempStateCode[4]
		{
			BarbudaTempStateCode.TEMP_SENSOR_STATE_UNAVAILABLE,
			BarbudaTempStateCode.TEMP_SENSOR_STATE_AVAILABLE,
			BarbudaTempStateCode.TEMP_SENSOR_STATE_UNAVAILABLE,
			BarbudaTempStateCode.TEMP_SENSOR_STATE_UNAVAILABLE
		};
	}
}
