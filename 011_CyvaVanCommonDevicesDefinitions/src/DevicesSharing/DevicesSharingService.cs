using System;
using System.IO;
using System.Linq;

namespace CyvaVan.Common.DevicesDefinitions.DevicesSharing
{
    /// <summary>
    /// The devices that are left to other programs: listed one per line (a device type such as
    /// "dram", or a product id) in DevicesSharing.txt beside the program. Those are not
    /// enumerated here.
    /// </summary>
    public class DevicesSharingService
    {
        private static readonly string SettingsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DevicesSharing.txt");

        private string[] sharedDevices = new string[0];

        public static DevicesSharingService Instance { get; } = new DevicesSharingService();

        public void ActualizeSharingSettings()
        {
            this.sharedDevices = File.Exists(SettingsPath)
                ? File.ReadAllLines(SettingsPath).Select(l => l.Trim()).Where(l => l.Length > 0).ToArray()
                : new string[0];
        }

        public string[] GetDevices()
        {
            return this.sharedDevices.ToArray();
        }

        public bool IsAllowedToEnumerate(string deviceType, string deviceName = null)
        {
            var shared = this.sharedDevices;
            return !shared.Contains(deviceType, StringComparer.OrdinalIgnoreCase)
                && (deviceName == null || !shared.Contains(deviceName, StringComparer.OrdinalIgnoreCase));
        }
    }
}
