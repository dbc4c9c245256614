/*
 * Fixed name strings for the Crystal front, front logo and shroud.
 */
namespace CyvaVan.Common.DevicesDefinitions.ProDevices
{
    public static class CrystalConstants
    {
        public const string FrontIdentifier = "Front";
        public const string FrontLogoName = "Logo";
        public const string ShroudName = "Shroud";
    }
}
