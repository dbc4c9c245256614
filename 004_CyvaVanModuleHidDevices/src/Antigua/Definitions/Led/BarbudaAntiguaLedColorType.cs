/*
 * Names the three color channels Red, Green and Blue as bytes 0, 1 and 2.
 */
namespace CyvaVan.Module.HidDevices.Antigua.Definitions.Led
{
	public enum BarbudaAntiguaLedColorType : byte
	{
		Red,
		Green,
		Blue
	}
}
