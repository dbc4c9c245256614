/*
 * Byte speed with Undefined at 0, then Slow 1, Medium 2, Fast 3.
 */
namespace CyvaVan.Common.Shared.Settings.Led
{
    public enum DramRgbProEffectSpeed : byte
    {
        Undefined = 0x00,
        Slow,
        Medium,
        Fast,
    }
}
