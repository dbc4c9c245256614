namespace CyvaVan.Common.Shared.Settings.Led
{
    /// <summary>
    /// Defines if RGB is current static color or random
    /// </summary>
    public enum LedStripColorType : byte
    {
        /// <summary>
        /// Byte-backed; a default value is Fixed.
        /// </summary>
        Fixed = 0x00,
        Random = 0x01,
    }
}
