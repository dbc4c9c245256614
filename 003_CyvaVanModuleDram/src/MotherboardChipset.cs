/*
 * Internal list of chipsets, numbered implicitly from 0, so Unknown is the default value.
 */
namespace CyvaVan.Module.Dram
{
    internal enum MotherboardChipset
    {
        Unknown,
        Z170,
        Z270,
        Z370,
        X99Full,
        X99Mini,
        B350,
        X370,
        X299Skylake,
        X299Kabylake,
        X399
    }
}
