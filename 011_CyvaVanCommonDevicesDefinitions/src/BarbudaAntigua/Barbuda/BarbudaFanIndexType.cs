/*
 * Fan indexes 0x00 to 0x05 match FansCount of six; Fan1 is a separate value 0x06, and Fun1 is its
 * alias.
 */
namespace CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda
{
    public enum BarbudaFanIndexType : byte
    {
        Index0 = 0x00,
        Index1 = 0x01,
        Index2 = 0x02,
        Index3 = 0x03,
        Index4 = 0x04,
        Index5 = 0x05,
        Fan1 = 0x06,
        Fun1 = Fan1,
    }
}
