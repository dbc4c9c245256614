/*
 * Undefined is 0, so the seven directions that follow run from 1 to 7.
 */
namespace CyvaVan.Common.Shared.Settings.Led
{
    public enum DramRgbProDirection : byte
    {
        Undefined = 0x00,
        Left,
        Right,
        Up,
        Down,
        Clockwise,
        CounterClockwise,
        FromCenter,
    }
}
