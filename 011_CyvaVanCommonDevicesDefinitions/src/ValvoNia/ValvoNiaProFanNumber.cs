/*
 * Zero-based byte indexes for up to three fans; Fan1 is 0.
 */
namespace CyvaVan.Common.DevicesDefinitions.ValvoNia
{
    public enum ValvoNiaProFanNumber : byte
    {
        Fan1 = 0,
        Fan2 = 1,
        Fan3 = 2,
    }
}
