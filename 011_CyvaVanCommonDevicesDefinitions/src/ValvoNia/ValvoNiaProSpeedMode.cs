/*
 * Byte speeds Slow 0, Medium 1, Fast 2; Normal aliases Medium.
 */
namespace CyvaVan.Common.DevicesDefinitions.ValvoNia
{
    public enum ValvoNiaProSpeedMode : byte
    {
        Slow = 0,
        Medium = 1,
        Fast = 2,
        Normal = Medium,
    }
}
