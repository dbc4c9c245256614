/*
 * Three Barbuda voltage rail indexes, 0x00 to 0x02; every later name is an alias, so V12,
 * Voltage12v and Voltage1 all equal Voltage12V.
 */
namespace CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda
{
    public enum BarbudaVoltageIndexType : byte
    {
        Voltage12V = 0x00,
        Voltage5V = 0x01,
        Voltage3V = 0x02,
        V12 = Voltage12V,
        V5 = Voltage5V,
        V3_3 = Voltage3V,
        Voltage12v = Voltage12V,
        Voltage5v = Voltage5V,
        Voltage3p3v = Voltage3V,
        Voltage1 = Voltage12V,
    }
}
