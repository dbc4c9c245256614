/*
 * Binary values with bit 0 set in every member; 0B111 combines both of the other bits.
 */
namespace CyvaVan.Common.Shared.Settings.Led
{
    public enum WaveSpread : byte
    {
        OnlyBetweenFronts = 0B001,
        WithAfterInnerFront = 0B011,
        WithBeforeOuterFront = 0B101,
        WithEveryDirection = 0B111,
    }
}
