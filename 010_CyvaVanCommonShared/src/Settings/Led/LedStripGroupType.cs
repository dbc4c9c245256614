/*
 * Byte group kinds with implicit values, from None at 0 through Iqinity2Side at 7.
 */
namespace CyvaVan.Common.Shared.Settings.Led
{
    public enum LedStripGroupType : byte
    {
        None,
        LogoLed,
        IoLed,
        CrystalLogoLed,
        CrystalIoLed,
        NonGroup,
        Iqinity1Side,
        Iqinity2Side,
    }
}
