/*
 * Byte directions 0 to 3; Clockwise and BottomToTop equal Forward (1), CounterClockwise equals
 * Backward (0).
 */
namespace CyvaVan.Common.Shared.Settings.Led
{
    public enum LedStripGroupDirection : byte
    {
        Backward = 0x00,
        Forward,

        Left = 0x02,
        Right,

        Clockwise = Forward,

        CounterClockwise = Backward,

        BottomToTop = Forward,

        ToLeft = Left,

        ToRight = Right,
    }
}
