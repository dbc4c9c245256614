/*
 * QuareVia case enumerations: sensor kinds whose several names share just two values, plus LED and
 * motherboard types that QuareViaRegistryUtil derives from BIOS registry strings.
 */
namespace CyvaVan.Common.DevicesDefinitions.QuareViaCase
{
    public enum QuareViaCaseSensorType
    {
        LedRgb = 0,
        LedBlueOnly = 1,
        RGB = LedRgb,
        Channel0 = LedRgb,
        Generic = LedRgb,
        SingleLed = LedBlueOnly,
        Logo = LedBlueOnly
    }

    public enum QuareViaRegistryLedType
    {
        None = 0,
        Rgb = 1,
        BlueOnly = 2,
        Single = BlueOnly
    }

    public enum QuareViaRegistryMotherboardType
    {
        None = 0,
        Z270i = 1,
        Z370i = 2
    }
}
