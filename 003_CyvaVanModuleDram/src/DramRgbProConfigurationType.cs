/*
 * Byte-backed codes 0 to 7 for the kinds of configuration block, with no gaps.
 */
namespace CyvaVan.Module.Dram
{
    public enum DramRgbProConfigurationType : byte
    {
        Geometry = 0,
        Selector = 1,
        BasicEffectConfig = 2,
        RainEffectConfig = 3,
        StaticEffectConfig = 4,
        LayerCount = 5,
        Version = 6,
        General = 7
    }
}
