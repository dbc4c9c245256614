namespace CyvaVan.Common.DevicesDefinitions.ProDevices
{
    /// <summary>
    /// Provides logo constants.
    /// </summary>
    public static class IOLogoConstants
    {
        /// <summary>
        /// Name of the front IO.
        /// </summary>
        public const string FrontIoName = "Front IO";

        /// <summary>
        /// Identifier name of logo for front position.
        /// </summary>
        public const string FrontIdentifier = "Front";

        /// <summary>
        /// Name of the front logo - logo itself.
        /// </summary>
        public const string FrontLogoName = "Logo";
    }
}
