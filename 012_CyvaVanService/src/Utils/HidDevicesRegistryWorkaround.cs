/*
 * Goes through the listed USB device keys under HKEY_LOCAL_MACHINE and, for every instance subkey,
 * opens its "Device Parameters" key for writing and forces four power-management values to a DWORD
 * of 0. Root or parameter keys that do not exist are skipped. Values that are absent are not
 * created. Returns true when at least one value was rewritten, so the caller can tell whether
 * anything changed.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Linq;

namespace CyvaVan.Service.Utils
{
    /// <summary>
    /// Implementation or workaround for the HID USB problem when after being power-gated it does not go completely up and device not enumerated right after.
    /// </summary>
	public static class HidDevicesRegistryWorkaround
	{
        private const string SubKey = @"\Device Parameters";
		private const string DeviceSelectiveSuspended = "DeviceSelectiveSuspended";
		private const string EnhancedPowerManagementEnabled = "EnhancedPowerManagementEnabled";
		private const string SelectiveSuspendEnabled = "SelectiveSuspendEnabled";
		private const string AllowIdleIrpInD3 = "AllowIdleIrpInD3";

		/// <summary>
		/// Filled once by the static constructor; each entry is a device key path relative to
		/// HKEY_LOCAL_MACHINE.
		/// </summary>
		private static List<string> RootKeys = new List<string>();

        static HidDevicesRegistryWorkaround()
		{
			HidDevicesRegistryWorkaround.RootKeys.Add(@"SYSTEM\CurrentControlSet\Enum\USB\VID_1B1C&PID_0C04");
			HidDevicesRegistryWorkaround.RootKeys.Add(@"SYSTEM\CurrentControlSet\Enum\USB\VID_1B1C&PID_0C10");
			HidDevicesRegistryWorkaround.RootKeys.Add(@"SYSTEM\CurrentControlSet\Enum\USB\VID_1B1C&PID_0C0B");
		}

		public static bool FixUpRegistry()
		{
			bool keysChanged = false;
			foreach (var rootKey in HidDevicesRegistryWorkaround.RootKeys)
			{
				using (RegistryKey registryRootKey = Registry.LocalMachine.OpenSubKey(rootKey))
				{
					if (registryRootKey != null)
					{
						foreach (var instancePath in registryRootKey.GetSubKeyNames())
						{
							using (RegistryKey registryKeyforDevice = registryRootKey.OpenSubKey(instancePath + SubKey, true))
							{
								if (registryKeyforDevice != null)
								{
                                    // The non-short-circuit |= runs every check for each key
                                    // whatever the earlier results, while keeping any true result.
                                    keysChanged |= CheckRegistryKey(registryKeyforDevice, DeviceSelectiveSuspended);
                                    keysChanged |= CheckRegistryKey(registryKeyforDevice, EnhancedPowerManagementEnabled);
                                    keysChanged |= CheckRegistryKey(registryKeyforDevice, SelectiveSuspendEnabled);
                                    keysChanged |= CheckRegistryKey(registryKeyforDevice, AllowIdleIrpInD3);
								}
							}		
						}
					}
				}
			}

			return keysChanged;
		}

		/// <summary>
		/// Returns true when the value was rewritten. A DWORD of 1 becomes 0 and returns true,
		/// while a DWORD of 0 is left alone and returns false. A binary value is always replaced by
		/// a DWORD 0 and counted as changed. Any other kind is left untouched and returns false.
		/// </summary>
		private static bool CheckRegistryKey(RegistryKey regKey, string subKey)
		{
			bool valueChanged = false;
            if (regKey.GetValueNames().Contains(subKey))
            {
	            if (regKey.GetValueKind(subKey) == RegistryValueKind.DWord)
	            {
		            // A DWORD is returned as an int, so the cast holds for this branch.
		            valueChanged = ((int)regKey.GetValue(subKey, 0) != 0);
		            if (valueChanged)
			            SetDword(regKey, subKey, 0);
	            }
                else if (regKey.GetValueKind(subKey) == RegistryValueKind.Binary)
	            {
		            valueChanged = true;
		            // Deleting first means the value written next is a fresh DWORD rather than
		            // binary data.
		            regKey.DeleteValue(subKey);
		            SetDword(regKey, subKey, 0);
	            }
            }
            return valueChanged;
        }

		private static void SetDword(RegistryKey regKey, string subKey, int value)
		{
			regKey.SetValue(subKey, value);
		}

		private static void SetBinary(RegistryKey regKey, string subKey, byte[] value)
		{
			regKey.SetValue(subKey, value);
		}
		/// <summary>
		/// Wraps the single byte in a one-element array and writes it as binary data.
		/// </summary>
		private static void SetBinary(RegistryKey regKey, string subKey, byte value)
		{
			SetBinary(regKey, subKey, new byte[] { value });
		}
    }
}
