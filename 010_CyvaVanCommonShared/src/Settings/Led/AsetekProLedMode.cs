/*
 * Six LED modes numbered 0 to 5; Constant, Pulse and TemperatureControlled alias Static,
 * ColorPulse and Temperature.
 */
namespace CyvaVan.Common.Shared.Settings.Led
{
    public enum AsetekProLedMode
    {
        Static,
        Blink,
        ColorPulse,
        ColorShift,
        Rainbow,
        Temperature,
        Constant = Static,
        Pulse = ColorPulse,
        TemperatureControlled = Temperature
    }
}
