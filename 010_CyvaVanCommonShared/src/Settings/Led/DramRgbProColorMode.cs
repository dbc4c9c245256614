/*
 * Byte values 0 to 3; Random and Alternating take implicit values 1 and 3.
 */
namespace CyvaVan.Common.Shared.Settings.Led
{
    public enum DramRgbProColorMode : byte
    {
        Undefined = 0x00,
        Random,

        Selected = 0x02,
        Alternating,
    }
}
