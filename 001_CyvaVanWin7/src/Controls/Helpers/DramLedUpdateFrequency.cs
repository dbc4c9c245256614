namespace CyvaVan.Win7.Controls.Helpers
{
    /// <summary>
    /// The colour counts the memory LED previews time their effects with.
    /// </summary>
    public static class DramLedUpdateFrequency
    {
        /// <summary>
        /// One colour per cycle, the regular pace of the preview.
        /// </summary>
        public const int Regular = 1;
    }
}
