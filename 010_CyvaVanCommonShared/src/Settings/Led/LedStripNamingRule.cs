namespace CyvaVan.Common.Shared.Settings.Led
{
    /// <summary>
    /// Names the groups of an LED strip after the strip: "&lt;strip&gt;-1", "&lt;strip&gt;-2", ...
    /// </summary>
    public static class LedStripNamingRule
    {
        public static string GetName(string baseName, int index)
        {
            return $"{baseName}-{index}";
        }
    }
}
