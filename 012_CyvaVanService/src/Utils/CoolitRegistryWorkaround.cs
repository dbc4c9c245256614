/*
 * Walks every device instance subkey under one USB enumeration key in HKLM and, in each instance's
 * Device Parameters subkey, sets four power-management values to zero when they are nonzero.
 * FixUpRegistry opens each parameters key for writing and passes it to CheckRegistryKey once per
 * value name. The results are ORed so the caller learns whether any write happened. Only DWORD and
 * Binary values are changed.
 */
namespace CyvaVan.Service.Utils
{
    #region Usings

    using System.Linq;

    using Microsoft.Win32;

    #endregion

    /// <summary>
    /// Turns off USB selective suspend and power management for the Coolit devices in the
    /// registry.
    /// </summary>
    public static class CoolitRegistryWorkaround
    {
        #region Constants

        private const string RootKey = @"SYSTEM\CurrentControlSet\Enum\USB\VID_1B1C&PID_0C04";

        /// <summary>
        /// Starts with a backslash so it can be appended directly to an instance key name to form a
        /// relative path.
        /// </summary>
        private const string SubKey = @"\Device Parameters";

        private const string DeviceSelectiveSuspended = "DeviceSelectiveSuspended";

        private const string EnhancedPowerManagementEnabled = "EnhancedPowerManagementEnabled";

        private const string SelectiveSuspendEnabled = "SelectiveSuspendEnabled";

        private const string AllowIdleIrpInD3 = "AllowIdleIrpInD3";
        
        #endregion

        #region Public methods and operators

        /// <summary>
        /// Fixes up the registry.
        /// </summary>
        public static bool FixUpRegistry()
        {
            // Stays false when the root key is missing, has no instances, or every value is
            // already zero or absent.
            bool changed = false;

            using (var key = Registry.LocalMachine.OpenSubKey(RootKey))
            {
                if (key != null)
                {
                    var deviceKeys = key.GetSubKeyNames();
                    foreach (var devKey in deviceKeys)
                    {
                        // Opened writable because CheckRegistryKey may set values; a null result
                        // means the instance has no parameters subkey and is skipped.
                        var regKey = key.OpenSubKey(devKey + SubKey, true);
                        try
                        {
                            if (regKey != null)
                            {
                                // Uses |= rather than || so all four values are checked and set
                                // even after an earlier one has changed.
                                changed |= CheckRegistryKey(regKey, DeviceSelectiveSuspended);
                                changed |= CheckRegistryKey(regKey, EnhancedPowerManagementEnabled);
                                changed |= CheckRegistryKey(regKey, SelectiveSuspendEnabled);
                                changed |= CheckRegistryKey(regKey, AllowIdleIrpInD3);
                            }
                        }
                        finally
                        {
                            if (regKey != null)
                            {
                                regKey.Dispose();
                            }
                        }
                    }
                }
            }

            return changed;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns true only when it rewrites the value; e.g. a DWORD of 1 becomes 0 and yields
        /// true, while a DWORD of 0 yields false with no write.
        /// </summary>
        private static bool CheckRegistryKey(RegistryKey regKey, string subKey)
        {
            bool changed = false;

            // Checking the names first keeps GetValueKind from being called on a value that does
            // not exist.
            if (regKey.GetValueNames().Contains(subKey))
            {
                if (regKey.GetValueKind(subKey) == RegistryValueKind.DWord)
                {
                    var value = (int)regKey.GetValue(subKey, 0);
                    changed = value != 0;
                    if (changed)
                    {
                        SetDword(regKey, subKey, 0);
                    }
                }
                else
                {
                    if (regKey.GetValueKind(subKey) == RegistryValueKind.Binary)
                    {
                        // Only the first byte is compared with zero.
                        var value = ((byte[])regKey.GetValue(subKey, new byte[1]))[0];
                        changed = value != 0;
                        if (changed)
                        {
                            // The stored value becomes a one-byte array holding zero.
                            SetBinary(regKey, subKey, 0);
                        }
                    }
                }
            }

            return changed;
        }

        private static void SetDword(RegistryKey regKey, string subKey, int value)
        {
            // SetValue stores an int argument as a DWORD.
            regKey.SetValue(subKey, value);
        }

        private static void SetBinary(RegistryKey regKey, string subKey, byte[] value)
        {
            regKey.SetValue(subKey, value);
        }

        private static void SetBinary(RegistryKey regKey, string subKey, byte value)
        {
            SetBinary(regKey, subKey, new[] { value});
        }

        #endregion
    }
}
