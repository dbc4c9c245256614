/*
 * Barbuda temperature indexes: 0x00 to 0x03 match TempsCount of four, External is 0xFF, and Temp1
 * is 0x04.
 */
namespace CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda
{
    public enum BarbudaTempIndexType : byte
    {
        Index0 = 0x00,
        Index1 = 0x01,
        Index2 = 0x02,
        Index3 = 0x03,
        External = 0xFF,
        Temp1 = 0x04,
    }
}
