namespace CyvaVan.Win7.ValueConverters.Sensors
{
    /// <summary>
    /// Class is used to calculate zero offset which depends on axis height
    /// </summary>
    internal static class ZeroOffsetHelper
    {
        /// <summary>
        /// Default zero point offset from axis in pixels
        /// </summary>
        private const double DEFAULT_ZERO_PIXEL_OFFSET = 1.5;

        /// <summary>
        /// Gets zero point offset in units using axis height
        /// </summary>
        public static double GetOffset(double height)
        {
            // Turns 1.5 pixels into a fraction of the axis height: a height of 300 gives 0.005. A
            // height of 0 gives positive infinity.
            return DEFAULT_ZERO_PIXEL_OFFSET / height;
        }
    }
}
