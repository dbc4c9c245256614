/*
 * Speeds run from Fast at 0 to Slow at 2; Medium aliases Middle.
 */
namespace CyvaVan.Common.Shared.Settings.Led
{
    public enum LedStripGroupSpeed : byte
    {
        Fast = 0x00,
        Middle,
        Slow,
        Medium = Middle,
    }
}
