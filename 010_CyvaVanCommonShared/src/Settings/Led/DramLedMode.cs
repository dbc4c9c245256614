/*
 * Only two byte values exist, 0x00 and 0x01; every other name is an alias of one of them.
 */
namespace CyvaVan.Common.Shared.Settings.Led
{
    public enum DramLedMode : byte
    {
        Static = 0x00,
        Default = 0x01,
        Brightness = Static,
        Normal = Static,
        Off = Static,
        Pulse = Default,
        PlateauSlope = Default
    }
}
