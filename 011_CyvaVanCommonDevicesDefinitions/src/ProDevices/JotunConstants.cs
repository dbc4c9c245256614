/*
 * Fixed name strings for the Jotun front, front logo and front IO.
 */
namespace CyvaVan.Common.DevicesDefinitions.ProDevices
{
    public static class JotunConstants
    {
        public const string FrontIdentifier = "Front";
        public const string FrontLogoName = "Logo";
        public const string FrontIoName = "Front IO";
    }
}
