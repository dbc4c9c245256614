using System;
using CyvaVan.Common.DevicesDefinitions;
using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Core.Utils
{
    public static class DeviceNameExtractor
    {
        /// <summary>
        /// The maker named by the device's vendor id; empty for an unknown vendor.
        /// </summary>
        public static string GetManufacturerName(DeviceInstance device)
        {
            var vid = (Vids)VidPidConverter.ConvertVidFromStringToInt(device.DeviceTypeInfo?.Vid);
            return vid == Vids.None ? string.Empty : Enum.GetName(typeof(Vids), vid);
        }
    }
}
