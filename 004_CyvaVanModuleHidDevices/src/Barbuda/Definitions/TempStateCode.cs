/*
 * Byte codes telling whether a temperature sensor is available.
 */
namespace CyvaVan.Module.HidDevices.Barbuda.Definitions
{
    enum TempStateCode: byte
	{
		TEMP_SENSOR_STATE_UNAVAILABLE = 0x00,
		TEMP_SENSOR_STATE_AVAILABLE = 0x01
	};
}
