namespace CyvaVan.Common.Shared.Settings.Led
{
    public enum LedStripGroupMode : byte
    {
        /// <summary>
        /// Only RainbowWave is numbered; the rest are numbered by position, so reordering changes
        /// every value after the moved entry.
        /// </summary>
        RainbowWave = 0,
        ColorShift,
        ColorPulse,
        ColorWave,
        Static,
        Temperature,
        Visor,
        Marquee,
        Strobing,
        Sequential,
        Rainbow,
        Arc,
        Heartbeat,
        Pong,
        ColorWaveSequential,
        RainbowWaveSequential,
        ColorWarp,
        SpiralRainbow,
    }
}
