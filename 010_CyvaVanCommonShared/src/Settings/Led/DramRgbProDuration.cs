namespace CyvaVan.Common.Shared.Settings.Led
{
    /// <summary>
    /// Valid for pulse only
    /// </summary>
    public enum DramRgbProDuration : byte
    {
        /// <summary>
        /// Undefined is zero, so a default-initialised value reads as Undefined.
        /// </summary>
        Undefined = 0x00,
        Short,
        Medium,
        Long,
    }
}
