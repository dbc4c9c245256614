/*
 * Checks two fixed USB devices through WMI. Each is looked up by vendor and product ID in
 * Win32_PnPEntity, and its ConfigManagerErrorCode is compared with two driver-failure problem
 * codes. IsCorrect returns false if either device reports one of them.
 */
using System;
using System.Management;

namespace CyvaVan.Service.Utils
{
    public static class USBDongleStatusChecker
    {
        public static bool IsCorrect()
        {
            const int CM_PROB_DRIVER_FAILED_PRIOR_UNLOAD = 0x1C; // 28
            const int CM_PROB_DRIVER_FAILED_LOAD = 0x29; // 41
            // The lookup returns -1 when no device matches or no code is readable; -1 matches
            // neither constant, so an absent device counts as correct.
            int slDeviceStatus = GetUSBDriverErrorCode("1b1c", "1c00");
            int sl2DeviceStatus = GetUSBDriverErrorCode("1b1c", "1c02");
            if (CM_PROB_DRIVER_FAILED_LOAD == slDeviceStatus || CM_PROB_DRIVER_FAILED_PRIOR_UNLOAD == slDeviceStatus)
            {
                return false;
            }

            if (CM_PROB_DRIVER_FAILED_LOAD == sl2DeviceStatus || CM_PROB_DRIVER_FAILED_PRIOR_UNLOAD == sl2DeviceStatus)
            {
                return false;
            }

            return true;
        }

        private static int GetUSBDriverErrorCode(string vId, string pId)
        {
            const string fields = "ConfigManagerErrorCode";
            // A string argument ignores the :X specifier, so the IDs are only uppercased: "1b1c"
            // and "1c00" give %VID_1B1C&PID_1C00%, matched as a substring of DeviceId.
            string queryString = string.Format("SELECT {0} FROM Win32_PnPEntity WHERE DeviceId LIKE '%VID_{1:X}&PID_{2:X}%'", fields, vId.ToUpperInvariant(), pId.ToUpperInvariant());
            using (var query = new ManagementObjectSearcher(queryString))
            {
                // The first match with a parseable code wins; later matching entries are not
                // examined.
                foreach (ManagementObject obj in query.Get())
                {
                    var ptr = obj.GetPropertyValue("ConfigManagerErrorCode");
                    if (null != ptr)
                    {
                        int result;
                        if (int.TryParse(ptr.ToString(), out result))
                        {
                            return result;
                        }
                    }
                }
            }

            // Not able to get the property value, return -1
            return -1;
        }

    }
}
