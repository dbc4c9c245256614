/*
 * Reads BIOS strings from the 64-bit HKLM registry view and turns them into the case's LED type,
 * fan version and motherboard type. Each public getter first calls a lazy reader that parses the
 * string into a cached private object and then reads from that cache. If reading or parsing
 * throws, the cache stays null and the getters return None or V1 instead. Because a failed read
 * leaves the field null, the next getter call tries the registry again, while a successful read is
 * never repeated.
 */
using Microsoft.Win32;

namespace CyvaVan.Common.DevicesDefinitions.QuareViaCase
{
    public static class QuareViaRegistryUtil
    {
        private const string RegistryPath = "HARDWARE\\DESCRIPTION\\System\\BIOS\\";

        private const string ValueKey = "SystemVersion";

        private const string MotherboardKey = "BaseBoardProduct";

        private const string DefaultFanVersion = "V1";

        /// <summary>
        /// Cached parse of SystemVersion, shared by GetLedType and GetFanVersion; null until a read
        /// succeeds.
        /// </summary>
        private static QuareViaRegistryValue value;

        private static QuareViaRegistryMotherboardValue motherboard;

        public static QuareViaRegistryLedType GetLedType()
        {
            ReadValue();
            return value != null ? value.LedType : QuareViaRegistryLedType.None;
        }

        public static QuareViaRegistryMotherboardType GetMotherboardType()
        {
            ReadMotherboard();
            return motherboard != null ? motherboard.MotherboardType : QuareViaRegistryMotherboardType.None;
        }

        /// <summary>
        /// Any LED type other than Rgb, including None after a failed read, maps to LedBlueOnly.
        /// </summary>
        public static QuareViaCaseSensorType GetSensorType()
        {
            return GetLedType() == QuareViaRegistryLedType.Rgb
                ? QuareViaCaseSensorType.LedRgb
                : QuareViaCaseSensorType.LedBlueOnly;
        }

        public static string GetFanVersion()
        {
            ReadValue();
            return value != null ? value.FanVersion : DefaultFanVersion;
        }

        private static string ReadBiosString(string name)
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (RegistryKey biosKey = baseKey.OpenSubKey(RegistryPath, false))
            {
                // A missing value yields an empty string. If the subkey is missing, OpenSubKey
                // returns null and this line throws, which the callers' catch blocks absorb.
                return biosKey.GetValue(name, string.Empty).ToString();
            }
        }

        private static void ReadValue()
        {
            if (value != null)
            {
                return;
            }

            try
            {
                value = new QuareViaRegistryValue(ReadBiosString(ValueKey));
            }
            catch
            {
                value = null;
            }
        }

        private static void ReadMotherboard()
        {
            if (motherboard != null)
            {
                return;
            }

            try
            {
                motherboard = new QuareViaRegistryMotherboardValue(ReadBiosString(MotherboardKey));
            }
            catch
            {
                motherboard = null;
            }
        }

        private class QuareViaRegistryValue
        {
            public QuareViaRegistryValue(string version)
            {
                // string.Format turns a null version into an empty string before upper-casing, so
                // e.g. "v2.1" becomes "V2.1" and splits into "V2" and "1".
                string text = string.Format("{0}", version).ToUpper();
                string[] parts = text.Split('.');

                int majorVersion;
                int ledCode;
                // Accepts only the form V<integer>.<integer>. Any other text, including an empty
                // string, falls through to BlueOnly and V1.
                if (parts.Length == 2
                    && parts[0].Length > 1
                    && parts[0][0] == 'V'
                    && int.TryParse(parts[0].Substring(1), out majorVersion)
                    && int.TryParse(parts[1], out ledCode))
                {
                    // Only major versions 1 and 2 keep their own text, e.g. "V2.1" gives V2 and
                    // Rgb while "V3.1" gives V1 and Rgb. Any LED code other than 1 means BlueOnly.
                    FanVersion = majorVersion > 0 && majorVersion < 3 ? parts[0] : DefaultFanVersion;
                    LedType = ledCode == 1 ? QuareViaRegistryLedType.Rgb : QuareViaRegistryLedType.BlueOnly;
                    return;
                }

                LedType = QuareViaRegistryLedType.BlueOnly;
                FanVersion = DefaultFanVersion;
            }

            public QuareViaRegistryLedType LedType { get; private set; }

            public string FanVersion { get; private set; }
        }

        private class QuareViaRegistryMotherboardValue
        {
            public QuareViaRegistryMotherboardValue(string version)
            {
                // Case-insensitive substring match with z270i tested first; a product name
                // matching neither gives None.
                string product = version.ToLower();
                if (product.Contains("z270i"))
                {
                    MotherboardType = QuareViaRegistryMotherboardType.Z270i;
                }
                else if (product.Contains("z370i"))
                {
                    MotherboardType = QuareViaRegistryMotherboardType.Z370i;
                }
                else
                {
                    MotherboardType = QuareViaRegistryMotherboardType.None;
                }
            }

            public QuareViaRegistryMotherboardType MotherboardType { get; private set; }
        }
    }
}
