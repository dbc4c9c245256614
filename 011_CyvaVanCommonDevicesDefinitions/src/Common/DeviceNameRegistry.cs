namespace CyvaVan.Common.DevicesDefinitions.Common
{
	using System.Collections.Generic;

	/// <summary>
	///		This class mapped pid and vid pair
	///		to the device name, that can be show to user.
	/// </summary>
	public static class DeviceNameRegistry
    {
		/// <summary>
		///		Return the firmware file prefix, that suits the informaion
		///		about vid and pid
		/// </summary>
		/// <param name="info">Pair vid + pid that may define point to some device</param>
		/// <returns>Firmware file prefix, or null, if vid and pid unknown for corresponding dictionary</returns>
		public static string GetFirmwareFilePrefix(DeviceDistinguishInfo info)
		{
			string firmwarePrefix;

			// TryGetValue sets firmwarePrefix to null when the pair is missing. That is why its
			// bool result can be ignored and unknown pairs return null.
			firmwareData.TryGetValue(info, out firmwarePrefix);

			return firmwarePrefix;
		}

		/// <summary>
		///		Return the proper device name, that suits the informaion
		///		about vid and pid
		/// </summary>
		/// <param name="info">Pair vid + pid that may define point to some device</param>
		/// <returns>Device name, or null, if vid and pid unknown for corresponding dictionary</returns>
		public static string GetDeviceName(DeviceDistinguishInfo info)
		{
			// The caller builds its own DeviceDistinguishInfo, not one of the instances stored
			// below. A hit therefore relies on DeviceDistinguishInfo equality and hashing, not on
			// reference identity.
			if (Data.ContainsKey(info))
			{
				return Data[info];
			}

			return null;
		}

		/// <summary>
		/// Keys must be unique. The initializer calls Add, so a repeated pair throws while the
		/// class is initialized, and every member of the class then fails. The first argument is
		/// not limited to four hex digits: some entries use six characters ("0c0437") or an "led"
		/// suffix ("0c10led"). An "led" entry gives a separate display name for the LED part of the
		/// same device.
		/// </summary>
		private static readonly Dictionary<DeviceDistinguishInfo, string> Data = new Dictionary<DeviceDistinguishInfo, string>
		{
		   { new DeviceDistinguishInfo("0c03", "1b1c"), "H100iGTX" },
		   { new DeviceDistinguishInfo("0c07", "1b1c"), "H110iGTX" },
		   { new DeviceDistinguishInfo("0c02", "1b1c"), "H80iGT" },
		   { new DeviceDistinguishInfo("0c09", "1b1c"), "H100i v2" },
		   { new DeviceDistinguishInfo("0c0a", "1b1c"), "H115i" },
		   { new DeviceDistinguishInfo("0c08", "1b1c"), "H80i v2" },

		   { new DeviceDistinguishInfo("0c12", "1b1c"), "H150i PRO" },
		   { new DeviceDistinguishInfo("0c13", "1b1c"), "H115i PRO" },
		   { new DeviceDistinguishInfo("0c14", "1b1c"), "H110i PRO" },
		   { new DeviceDistinguishInfo("0c15", "1b1c"), "H100i PRO" },
		   { new DeviceDistinguishInfo("0c16", "1b1c"), "H80i PRO" },

		   { new DeviceDistinguishInfo("0c0437", "1b1c"), "H80" },
		   { new DeviceDistinguishInfo("0c0438", "1b1c"), "Cooling Node" },
		   { new DeviceDistinguishInfo("0c0439", "1b1c"), "Lighting Node" },
		   { new DeviceDistinguishInfo("0c043a", "1b1c"), "H100" },
		   { new DeviceDistinguishInfo("0c043b", "1b1c"), "H80i" },
		   { new DeviceDistinguishInfo("0c043c", "1b1c"), "H100i" },
		   { new DeviceDistinguishInfo("0c043d", "1b1c"), "Commander MINI" },
		   { new DeviceDistinguishInfo("0c0440", "1b1c"), "H100iGT" },
		   { new DeviceDistinguishInfo("0c0441", "1b1c"), "H110iGT" },
		   { new DeviceDistinguishInfo("0c0442", "1b1c"), "H110i" },
		   { new DeviceDistinguishInfo("0c06", "1b1c"), "RM" },

		   { new DeviceDistinguishInfo("0c10", "1b1c"), "Commander PRO" },
		   { new DeviceDistinguishInfo("0c10led", "1b1c"), "Commander PRO LED" },
		   { new DeviceDistinguishInfo("0c0b", "1b1c"), "Lighting Node PRO" },

		   { new DeviceDistinguishInfo("1d00", "1b1c"), "Obsidian 1000D" },
		   { new DeviceDistinguishInfo("1d00led", "1b1c"), "Obsidian 1000D LED" },
		   { new DeviceDistinguishInfo("1d02", "1b1c"), "Obsidian 500D SE" },
		   { new DeviceDistinguishInfo("1d02led", "1b1c"), "Obsidian 500D SE LED" },
		   { new DeviceDistinguishInfo("1d04", "1b1c"), "SPEC-OMEGA" },
		   { new DeviceDistinguishInfo("1d08", "1b1c"), "Crystal 680X RGB" },
		   { new DeviceDistinguishInfo("1d08led", "1b1c"), "Crystal 680X RGB LED" },
		   { new DeviceDistinguishInfo("1d06", "1b1c"), "Crystal 280X RGB" },
		   { new DeviceDistinguishInfo("1d0a", "1b1c"), "Crystal 570X RGB Smart – Mirror Black" },
		   { new DeviceDistinguishInfo("1d0aled", "1b1c"), "Crystal 570X RGB Smart – Mirror Black LED" },
		};

		/// <summary>
		/// This map is separate from Data, and the two do not cover the same pairs. Several pairs
		/// share one prefix: "0c10" and "0c11" both give "CommanderPRO", and "0c0b" and "0c0c" both
		/// give "Antigua". The map has no "led" keys, so those pairs get a name but no prefix.
		/// Pairs such as "0c03" also have a display name but no firmware prefix, so for them
		/// GetFirmwareFilePrefix returns null. A new device needs an entry in each map where both
		/// lookups should succeed.
		/// </summary>
		private static readonly Dictionary<DeviceDistinguishInfo, string> firmwareData = new Dictionary<DeviceDistinguishInfo, string>
		{
			{ new DeviceDistinguishInfo("0c12", "1b1c"), "H150iPRO" },
			{ new DeviceDistinguishInfo("0c13", "1b1c"), "H115iPRO" },
			{ new DeviceDistinguishInfo("0c14", "1b1c"), "H110iPRO" },
			{ new DeviceDistinguishInfo("0c15", "1b1c"), "H100iPRO" },
			{ new DeviceDistinguishInfo("0c16", "1b1c"), "H80iPRO" },

			{ new DeviceDistinguishInfo("0c10", "1b1c"), "CommanderPRO" },
			{ new DeviceDistinguishInfo("0c11", "1b1c"), "CommanderPRO" },
			{ new DeviceDistinguishInfo("0c0b", "1b1c"), "Antigua" },
			{ new DeviceDistinguishInfo("0c0c", "1b1c"), "Antigua" },

			{ new DeviceDistinguishInfo("1d00", "1b1c"), "Obsidian1000D" },
			{ new DeviceDistinguishInfo("1d01", "1b1c"), "Obsidian1000D" },
			{ new DeviceDistinguishInfo("1d02", "1b1c"), "Obsidian500DSE" },
			{ new DeviceDistinguishInfo("1d03", "1b1c"), "Obsidian500DSE" },
			{ new DeviceDistinguishInfo("1d04", "1b1c"), "SpecOmega" },
			{ new DeviceDistinguishInfo("1d05", "1b1c"), "SpecOmega" },
			{ new DeviceDistinguishInfo("1d08", "1b1c"), "Crystal680XRGB" },
			{ new DeviceDistinguishInfo("1d09", "1b1c"), "Crystal680XRGB" },
			{ new DeviceDistinguishInfo("1d06", "1b1c"), "Crystal280XRGB" },
			{ new DeviceDistinguishInfo("1d07", "1b1c"), "Crystal280XRGB" },

			{ new DeviceDistinguishInfo("1d0a", "1b1c"), "Crystal570XRgbSmart" },
			{ new DeviceDistinguishInfo("1d0b", "1b1c"), "Crystal570XRgbSmart" },
		};
	}
}
