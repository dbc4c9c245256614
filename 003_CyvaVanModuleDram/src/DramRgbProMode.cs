/*
 * Byte-backed device modes, with Undefined set apart at 0xFF.
 */
namespace CyvaVan.Module.Dram
{
    public enum DramRgbProMode : byte
    {
        Bootloader = 0,
        Application = 1,
        Undefined = 0xFF
    }
}
