/*
 * Coolit enumerations: LED modes stored as byte values, firmware-update progress kinds where
 * Process aliases Percents, and temperature reading kinds.
 */
namespace CyvaVan.Common.DevicesDefinitions.Coolit
{
    public enum CoolitLEDMode : byte
    {
        Static = 0x00,
        TwoColor = 0x4B,
        FourColor = 0x8B,
        TemperatureBased = 0xC0
    }

    public enum CoolitFirmwareUpdateProgressType
    {
        Percents = 0,
        Error = 1,
        Process = Percents
    }

    public enum CoolitTemperatureType
    {
        Temperature = 0,
        Current = 1
    }
}
