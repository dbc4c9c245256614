/*
 * Derives a display name and a serial from a part number. For the RgbPro type, both are fixed
 * strings, so every such module gets the same name and serial whatever its manufacturer or part
 * number. Other types use "manufacturer partNumber" as the name and the part number as the serial.
 */
using CyvaVan.Common.DevicesDefinitions.Dram;

namespace CyvaVan.Module.Dram
{
    public static class DramNameHelper
    {
        public static string GetDramName(string manufacturer, string partNumber)
        {
            var ledType = MotherboardChipsetHelper.GetLedType(partNumber);

            if (ledType == DramLedType.RgbPro)
            {
                return "VENGEANCE RGB PRO";
            }

            return $"{manufacturer} {partNumber}";
        }
        public static string GetDramSerial(string partNumber)
        {
            var ledType = MotherboardChipsetHelper.GetLedType(partNumber);

            if (ledType == DramLedType.RgbPro)
            {
                return "VENGEANCERGBPRO";
            }

            return partNumber;
        }
    }
}
