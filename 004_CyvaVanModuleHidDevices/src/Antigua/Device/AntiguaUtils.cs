using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Antigua;

namespace CyvaVan.Module.HidDevices.Antigua.Device
{
    public static class AntiguaUtils
    {
        /// <summary>
        /// Strips are "LED #1", "LED #2"; the colour of a group is "Color #strip-group", both
        /// counted from one. Device data sensors take no label.
        /// </summary>
        public static string GetAntiguaSensorName(AntiguaSensorType sensorType, AntiguaLedStripIndexType ledIndex, int group = 0)
        {
            switch (sensorType)
            {
                case AntiguaSensorType.Led:
                    return $"LED #{(int)ledIndex + 1}";
                case AntiguaSensorType.LedColor:
                    return $"Color #{(int)ledIndex + 1}-{group + 1}";
                default:
                    return string.Empty;
            }
        }
    }
}
