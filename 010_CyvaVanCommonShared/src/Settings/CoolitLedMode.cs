/*
 * LED modes stored in one byte, 0x00 to 0x0A, with Static and Temperature as aliases of
 * StaticColor and TemperatureBased.
 */
namespace CyvaVan.Common.Shared.Settings
{
    public enum CoolitLedMode : byte
    {
        StaticColor = 0x00,

        CycleThroughTwoColors = 0x01,

        CycleThroughFourColors = 0x02,

        TemperatureBased = 0x03,

        ColorShift = 0x04,

        ColorPulse = 0x05,

        Fading = 0x06,

        Integrated = 0x07,

        ExternalTemp1TempNumbers = 0x08,

        ExternalTemp2TempNumbers = 0x09,

        ExternalTemp1ExternalTemp2ExternalTemp3 = 0x0A,

        /// <summary>
        /// Aliases add no new byte values, so parsing either name gives the same mode.
        /// </summary>
        Static = StaticColor,

        Temperature = TemperatureBased,
    }
}
