/*
 * Byte pump modes 0 to 3, ending with FixedSpeed (3).
 */
namespace CyvaVan.Common.DevicesDefinitions.ValvoNia
{
    public enum ValvoNiaProPumpMode : byte
    {
        Quiet = 0,
        Balanced = 1,
        Performance = 2,
        FixedSpeed = 3,
    }
}
