/*
 * LED strip modes as bytes: Off is 0, Preset is 1 and Direct is 2.
 */
namespace CyvaVan.Module.HidDevices.Antigua.Definitions.Led
{
	public enum BarbudaAntiguaLedMode : byte
	{
		Off,
		Preset,
		Direct
	}
}
