/*
 * Two Antigua LED strip indexes; Port1 and Port2 are aliases of Index0 and Index1.
 */
namespace CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Antigua
{
    public enum AntiguaLedStripIndexType : byte
    {
        Index0 = 0x00,
        Index1 = 0x01,
        Port1 = Index0,
        Port2 = Index1,
    }
}
