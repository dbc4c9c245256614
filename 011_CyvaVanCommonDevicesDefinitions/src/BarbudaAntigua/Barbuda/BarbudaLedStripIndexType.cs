/*
 * Barbuda LED strip indexes; First and Second alias Index0 and Index1, while LedStrip_DIMM0 is a
 * distinct 0x02.
 */
namespace CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda
{
    public enum BarbudaLedStripIndexType : byte
    {
        Index0 = 0x00,
        Index1 = 0x01,
        LedStrip_DIMM0 = 0x02,
        First = Index0,
        Second = Index1,
    }
}
