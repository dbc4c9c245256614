/*
 * Maps protocol strings to BarbudaAntiguaProtocol values and names VerP02 as the current version.
 */
namespace CyvaVan.Common.DevicesDefinitions.BarbudaAntigua
{
    public static class BarbudaAntiguaProtocolHelper
    {
        public static BarbudaAntiguaProtocol ActualProtocol => BarbudaAntiguaProtocol.VerP02;

        /// <summary>
        /// Matches exactly and is case-sensitive: any text other than "P02" or "P01", including
        /// null or "p02", returns VerP00, never Unknown.
        /// </summary>
        public static BarbudaAntiguaProtocol GetProtocol(this string protocol)
        {
            switch (protocol)
            {
                case "P02":
                    return BarbudaAntiguaProtocol.VerP02;
                case "P01":
                    return BarbudaAntiguaProtocol.VerP01;
                default:
                    return BarbudaAntiguaProtocol.VerP00;
            }
        }
    }
}
