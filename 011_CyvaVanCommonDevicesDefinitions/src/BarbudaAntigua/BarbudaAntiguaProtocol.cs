/*
 * Protocol versions numbered from 1, with Unknown at 0; V01WithPortType and MismatchedProtocol
 * both equal VerP01.
 */
namespace CyvaVan.Common.DevicesDefinitions.BarbudaAntigua
{
    public enum BarbudaAntiguaProtocol
    {
        Unknown = 0,
        VerP00 = 1,
        VerP01 = 2,
        VerP02 = 3,
        V01WithPortType = VerP01,
        MismatchedProtocol = VerP01,
    }
}
