/*
 * Two directions; LeftToRight is the default value 0.
 */
namespace CyvaVan.Common.Shared.Settings.Led
{
    public enum DramLedSpeedDirection
    {
        LeftToRight,
        RightToLeft,
    }
}
