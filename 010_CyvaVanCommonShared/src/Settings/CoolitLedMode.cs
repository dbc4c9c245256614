namespace CyvaVan.Common.Shared.Settings
{
    /// <summary>
    /// Byte-backed with explicit values; keep these values unchanged.
    /// </summary>
    public enum CoolitLedMode : byte
    {
        StaticColor = 0x00,

        CycleThroughTwoColors = 0x01,

        CycleThroughFourColors = 0x02,

        TemperatureBased = 0x03,
    }
}
