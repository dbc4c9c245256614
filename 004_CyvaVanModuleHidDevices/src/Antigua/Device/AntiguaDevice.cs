/*
 * Drives one HID LED controller with two LED strip ports. The constructor reads or assigns a
 * persistent device id, and the upper-case hex form of that id becomes the serial and instance
 * key. Incoming control packets and "set all LEDs" requests are both turned into lists of
 * LedStripGroup, which WriteLed programs one port at a time before a single trigger. The mode
 * written to each group goes into a static store shared by every instance.
 * UpdateExternalTemperature then pushes group temperatures only to groups that store shows as
 * TwinkleTemperature, and Accept reports versions, protocol and interpolated twinkle colors to a
 * visitor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Reactive.Linq;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Antigua;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Antigua;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Module.HidDevices.Antigua.Definitions.Led;
using CyvaVan.Module.HidDevices.Antigua.Interface;
using CyvaVan.Module.HidDevices.BarbudaAntigua;
using CyvaVan.Module.HidDevices.BarbudaAntigua.Antigua.Device;
using CyvaVan.Module.HidDevices.BarbudaAntigua.Led;

namespace CyvaVan.Module.HidDevices.Antigua.Device
{
	public class AntiguaDevice : IAntiguaDevice, IDisposable
	{
		private readonly AntiguaHidCommunicationHandler hidCommunicationHandler;
		private readonly AntiguaDataProcessor dataProcessor;
		private BarbudaAntiguaProtocol protocol;
		/// <summary>
		/// Static, so it is shared by every AntiguaDevice; entries are separated by InstanceKey,
		/// strip index and the group's position in write order.
		/// </summary>
		private static LedGroupStateStorage<LedStripGroupMode> modes = new LedGroupStateStorage<LedStripGroupMode>();

		public AntiguaDevice(BarbudaAntiguaHidDevice hidDevice, AntiguaDevicesEnumerator enumerator)
		{
			this.hidCommunicationHandler = new AntiguaHidCommunicationHandler(hidDevice);
			this.dataProcessor = new AntiguaDataProcessor(this.hidCommunicationHandler, enumerator.OnEnterBootloader);

			// A stored id of zero is treated as unassigned; a new one is generated and written
			// back so later reads return the same value.
			uint deviceId = this.DataReader.ReadDeviceId();
			if (deviceId == 0u)
			{
				Guid guid = Guid.NewGuid();

				var guidBytes = guid.ToByteArray();
				// The first four GUID bytes are packed little-endian, e.g. bytes
				// 0x12,0x34,0x56,0x78 give 0x78563412.
				deviceId = (uint)(guidBytes[0] | guidBytes[1] << 8 | guidBytes[2] << 16 | guidBytes[3] << 24);

				this.DataWriter.WriteDeviceId(deviceId);
			}

			this.protocol = BarbudaAntiguaProtocolHelper.GetProtocol(hidDevice.Protocol);
			// Hex with no padding, so id 0x00A1B2C3 becomes serial "A1B2C3".
			this.Serial = deviceId.ToString("X");
			this.InstanceKey = new DeviceInstance(AntiguaDeviceDefinition.DistinguishInfo, this.Serial);
		}

		public IAntiguaDataReader DataReader { get { return this.dataProcessor; } }

		public IAntiguaDataWriter DataWriter { get { return this.dataProcessor; } }

		public string Serial { get; private set; }

		public DeviceInstance InstanceKey { get; private set; }

		/// <summary>
		/// The data is built synchronously by ToArray before the visitor sees it, so the returned
		/// task is already complete.
		/// </summary>
		public Task Accept(ISensorVisitor visitor, IGroupsService groupsService)
		{
			visitor.Visit(this.GetDeviceData(groupsService).ToArray());

			return CyvaVan.Common.Shared.Utils.CompletedTask.Empty;
		}

		/// <summary>
		/// Programs both ports before one trigger, so both strips switch at the same moment.
		/// </summary>
		public void SetAllLeds(CyvaVan.Common.Shared.Settings.CachedSettings.IReadableSettings settings, RgbColor color)
		{
			this.SetAllLeds(settings, color, AntiguaLedStripIndexType.Port1);
			this.SetAllLeds(settings, color, AntiguaLedStripIndexType.Port2);

			this.DataWriter.WriteLedTriggerAll();
		}

		public void ProcessControlData(DeviceCommunicationData data)
		{
			AntiguaPathTokenParser antiguaPathTokenParser = AntiguaPathTokenParser.Instance;
			DevicePathToken devicePathToken = data.DevicePathToken;
			byte[] bytes = data.Data;
			AntiguaControllerType enumValue = antiguaPathTokenParser.GetEnumValue<AntiguaControllerType>(devicePathToken);
			switch (enumValue)
			{
				case AntiguaControllerType.DeviceCommand:
					// The bootloader command goes out first, then the handle is closed; no more
					// traffic is sent through it after this call.
					this.DataWriter.EnterBootloader();
					this.hidCommunicationHandler.Close();
					break;
				case AntiguaControllerType.Led:
					this.HandleLed(bytes);
					break;
				default:
					break;
			}
		}

		public void UpdateExternalTemperature(IGroupsService groupsService)
		{
			// Only the first two values of the strip index enum are visited.
			foreach (AntiguaLedStripIndexType ledIndex in this.GetEnumValues<AntiguaLedStripIndexType>(2))
			{
				this.UpdateExternalTemperatureLed(groupsService, ledIndex);
			}
		}

		public void Dispose()
		{
			this.hidCommunicationHandler.Dispose();
		}

		/// <summary>
		/// Keeps each group's slot and, for TwinkleTemperature groups, their three thresholds, but
		/// paints all colors with the given color; every other group becomes a solid Color group.
		/// Nothing is written if the strip has no general settings.
		/// </summary>
		private void SetAllLeds(CyvaVan.Common.Shared.Settings.CachedSettings.IReadableSettings settings, RgbColor color, AntiguaLedStripIndexType ledIndex)
		{
			SensorInstance sensorInstance = new SensorInstance(this.InstanceKey, Antigua.Device.AntiguaUtils.GetAntiguaSensorName(AntiguaSensorType.Led, ledIndex));
			var ledStripGeneralSettings = settings.GetLedStripGeneralSettings(sensorInstance, true);

			if (ledStripGeneralSettings != null)
			{
				byte brightness = ledStripGeneralSettings.Brightness;

				var newStripGroups = new List<LedStripGroup>();

				// Group names are 1-based, so the first identifier is looked up under
				// LedStripNamingRule.GetName(name, 1).
				int i = 1;
				foreach (string identifier in ledStripGeneralSettings.StripGroupIdentifiers)
				{
					var groupSensorId = new SensorInstance(
						this.InstanceKey,
						LedStripNamingRule.GetName(Antigua.Device.AntiguaUtils.GetAntiguaSensorName(AntiguaSensorType.Led, ledIndex), i++),
						identifier);

					var ledStripGroupSettings = settings.GetLedStripGroupSettings(groupSensorId, true);
					if (ledStripGroupSettings != null && ledStripGroupSettings.StripGroup.Mode == LedStripGroupMode.TwinkleTemperature)
					{
						newStripGroups.Add(new LedStripGroup()
						{
							TempFirst = ledStripGroupSettings.StripGroup.TempFirst,
							TempSecond = ledStripGroupSettings.StripGroup.TempSecond,
							TempThird = ledStripGroupSettings.StripGroup.TempThird,
							ColorFirst = color,
							ColorSecond = color,
							ColorThird = color,
							Mode = LedStripGroupMode.TwinkleTemperature,
						});
					}
					else
					{
						newStripGroups.Add(new LedStripGroup() { ColorFirst = color, Mode = LedStripGroupMode.Color });
					}
				}

				this.WriteLed(ledIndex, newStripGroups, brightness, ledStripGeneralSettings.LedStripMode);
			}
		} 

        private IEnumerable<DeviceCommunicationData> GetDeviceData(IGroupsService groupsService)
		{
			DeviceCommunicationDataFactory factory = new DeviceCommunicationDataFactory(
				this.InstanceKey,
				AntiguaPathTokenParser.Instance);

			yield return factory.CreateData(this.DataReader.ReadFirmwareVersion(), AntiguaSensorType.FirmwareVersion);
			yield return factory.CreateData(this.DataReader.ReadBootloaderVersion(), AntiguaSensorType.BootloaderVersion);
			// Protocol is sent as its byte value; the LED colors follow for every strip index
			// value.
			yield return factory.CreateData((byte)this.protocol, AntiguaSensorType.Protocol);

			foreach (var ledIndex in EnumsUtil.GetAllValuesEnum<AntiguaLedStripIndexType>())
			{
				foreach (AntiguaLedColorContainer ledColor in GetColorContainerData(groupsService, ledIndex))
				{
					yield return factory.CreateData(ledColor.RgbColor.ToByteArray(), AntiguaSensorType.LedColor, ledColor.LedStripIndex, ledColor.LedGroupIndex);
				}
			}
		}

		/// <summary>
		/// Both strip sections are read from one buffer, with the offset carried from Port1 into
		/// Port2.
		/// </summary>
		private void HandleLed(byte[] bytes)
		{
			int i = 0;
			this.ParseData(bytes, AntiguaLedStripIndexType.Port1, ref i);
			this.ParseData(bytes, AntiguaLedStripIndexType.Port2, ref i);
			this.DataWriter.WriteLedTriggerAll();
		}

		/// <summary>
		/// Each section is a 3-byte header (mode, brightness, group count) followed by count
		/// structs of Marshal.SizeOf(LedStripGroup) bytes each.
		/// </summary>
		private void ParseData(byte[] bytes, AntiguaLedStripIndexType ledStripIndex, ref int offset)
		{
			int num = Marshal.SizeOf(typeof(LedStripGroup));
			var newStripGroups = new List<LedStripGroup>();
			LedStripMode ledStripMode = (LedStripMode)bytes[offset];
			byte brightness = bytes[offset + 1];
			byte num2 = bytes[offset + 2];
			offset += 3;
			// A NotInstalled strip is written with an empty group list, but its group bytes are
			// still skipped so the next header lines up.
			if (ledStripMode != LedStripMode.NotInstalled)
			{
				for (int i = 0; i < (int)num2; i++)
				{
					var array = new byte[num];
					Array.Copy(bytes, i * num + offset, array, 0, num);
					LedStripGroup item = ByteDataDeserializer.ConvertStructFromBytes<LedStripGroup>(array);
					newStripGroups.Add(item);
				}
			}
			// E.g. with count 2 the next section starts 3 + 2 × struct size bytes after this one
			// began.
			offset += (int)num2 * num;
			this.WriteLed(ledStripIndex, newStripGroups, brightness, ledStripMode);
		}

		/// <summary>
		/// The strip is reset (groups, LEDs, brightness) before its new groups are written, so
		/// groups left from an earlier write do not survive.
		/// </summary>
		private void WriteLed(AntiguaLedStripIndexType ledStripIndex, List<LedStripGroup> parts, byte brightness, LedStripMode mode)
		{
			// The per-group LED count comes from the strip mode, not from the groups themselves.
			byte ledCount = LedStripModeHelper.GetLedCount(mode);
			this.DataWriter.WriteLedGroupsClear(ledStripIndex);
			this.DataWriter.WriteLedClear(ledStripIndex);
			this.DataWriter.WriteLedBrightness(ledStripIndex, brightness);

			// Port type is only sent when the protocol enum value is at or above
			// MismatchedProtocol.
			if (this.protocol >= BarbudaAntiguaProtocol.MismatchedProtocol)
			{
				this.DataWriter.WritePortType(ledStripIndex, mode);
			}
			this.DataWriter.WriteLedMode(ledStripIndex, BarbudaAntiguaLedMode.Preset);

			// A FlowEightLed group takes over the whole strip; only the first such group is used
			// and the rest of the list is ignored.
			LedStripGroup[] array = (from p in parts where p.Mode == LedStripGroupMode.FlowEightLed select p).Take(1).ToArray<LedStripGroup>();
			if (array.Any<LedStripGroup>())
			{
				this.WriteSequentialLedGroup(ledStripIndex, parts, array[0], ledCount);
				return;
			}
			this.WriteLedGroups(ledStripIndex, parts, ledCount);
		}

		/// <summary>
		/// Groups are laid out back to back in GroupId order, each length LEDs long, e.g. length 8
		/// gives start indices 0, 8, 16.
		/// </summary>
		private void WriteLedGroups(AntiguaLedStripIndexType ledStripIndex, List<LedStripGroup> parts, byte length)
		{
			byte b = 0;
			byte b2 = 0;
			foreach (LedStripGroup ledStripGroup in from p in parts orderby p.GroupId select p)
			{
				BarbudaAntiguaGroupLedCommand cmd = new BarbudaAntiguaGroupLedCommand(ledStripGroup)
				{
					Index = b,
					Length = length
				};
				b += length;
				this.DataWriter.WriteLedGroupSet(ledStripIndex, cmd);
				// The state key uses the running position b2, not GroupId, matching the 0-based
				// counter UpdateExternalTemperatureLed uses.
				AntiguaDevice.modes.Add(new LedGroupStateKey(this.InstanceKey, (int)ledStripIndex, b2++), cmd.Mode);
			}
		}

		/// <summary>
		/// Writes one group spanning every group's LEDs at index 0 and records its mode under group
		/// 0.
		/// </summary>
		private void WriteSequentialLedGroup(AntiguaLedStripIndexType ledStripIndex, List<LedStripGroup> parts, LedStripGroup sequentialPart, byte length)
		{
			// The length is kept to a byte, e.g. 3 groups × 100 LEDs = 300, which becomes 44.
			BarbudaAntiguaGroupLedCommand cmd = new BarbudaAntiguaGroupLedCommand(sequentialPart)
			{
				Index = 0,
				Length = (byte)(parts.Count * (int)length & 255)
			};
			this.DataWriter.WriteLedGroupSet(ledStripIndex, cmd);
			AntiguaDevice.modes.Add(new LedGroupStateKey(this.InstanceKey, (int)ledStripIndex, 0), cmd.Mode);
		}

		private IEnumerable<T> GetEnumValues<T>(int totalCount)
		{
			IEnumerable<T> allValuesEnum = EnumsUtil.GetAllValuesEnum<T>();
			return allValuesEnum.Take(totalCount);
		}

		/// <summary>
		/// Sends a temperature only when the settings and the last written mode both say
		/// TwinkleTemperature, so groups not yet programmed that way get nothing; an unknown key
		/// reads as default(LedStripGroupMode).
		/// </summary>
		private void UpdateExternalTemperatureLed(IGroupsService groupsService, AntiguaLedStripIndexType ledIndex)
		{
			if (groupsService == null)
			{
				return;
			}

			SensorInstance sensorInstance = new SensorInstance(this.InstanceKey, Antigua.Device.AntiguaUtils.GetAntiguaSensorName(AntiguaSensorType.Led, ledIndex));

			LedStripGeneralSettings ledStripGeneralSettings = groupsService.Settings.GetLedStripGeneralSettings(sensorInstance, true);
			if (ledStripGeneralSettings != null)
			{
				// b counts every identifier, including skipped ones, so it stays equal to the
				// group's position; names use b + 1 while the device index uses b.
				byte b = 0;
				foreach (string name in ledStripGeneralSettings.StripGroupIdentifiers)
				{
					SensorInstance sensorInstance2 = new SensorInstance(this.InstanceKey, LedStripNamingRule.GetName(Antigua.Device.AntiguaUtils.GetAntiguaSensorName(AntiguaSensorType.Led, ledIndex), (int)(b + 1)), name);
					var ledStripGroupSettings = groupsService.Settings.GetLedStripGroupSettings(sensorInstance2, true);
					if (ledStripGroupSettings != null)
					{
						LedStripGroup stripGroup = ledStripGroupSettings.StripGroup;
						if (stripGroup.Mode == LedStripGroupMode.TwinkleTemperature && AntiguaDevice.modes.Get(new LedGroupStateKey(this.InstanceKey, (int)ledIndex, b), default(LedStripGroupMode)) == LedStripGroupMode.TwinkleTemperature)
						{
							var groupSetting = groupsService.GetGroupSetting(sensorInstance2);
							if (groupSetting != null)
							{
								double groupTemperature = groupsService.GetGroupTemperature(groupSetting.Temp);
								this.DataWriter.WriteLedExternalTemperature(ledIndex, b, groupTemperature);
							}
						}
					}

					++b;
				}
			}
		}

		/// <summary>
		/// Yields one color per TwinkleTemperature group that has a group setting, interpolated
		/// from its thresholds at the current group temperature.
		/// </summary>
		private IEnumerable<AntiguaLedColorContainer> GetColorContainerData(IGroupsService groupsService, AntiguaLedStripIndexType ledIndex)
		{
			SensorInstance sensorInstance = new SensorInstance(this.InstanceKey, Antigua.Device.AntiguaUtils.GetAntiguaSensorName(AntiguaSensorType.Led, ledIndex));

			LedStripGeneralSettings ledStripGeneralSettings = groupsService.Settings.GetLedStripGeneralSettings(sensorInstance, true);
			if (ledStripGeneralSettings != null)
			{
				byte b = 0;

				foreach (string name in ledStripGeneralSettings.StripGroupIdentifiers)
				{
					SensorInstance sensorInstance2 = new SensorInstance(this.InstanceKey, LedStripNamingRule.GetName(Antigua.Device.AntiguaUtils.GetAntiguaSensorName(AntiguaSensorType.Led, ledIndex), (int)(b + 1)), name);

					LedStripGroupSettings ledStripGroupSettings = groupsService.Settings.GetLedStripGroupSettings(sensorInstance2, true);

					if (ledStripGroupSettings != null)
					{
						LedStripGroup stripGroup = ledStripGroupSettings.StripGroup;

						if (stripGroup.Mode == LedStripGroupMode.TwinkleTemperature)
						{
							var groupSetting = groupsService.GetGroupSetting(sensorInstance2);
							if (groupSetting != null)
							{
								double groupTemperature = groupsService.GetGroupTemperature(groupSetting.Temp);
								yield return new AntiguaLedColorContainer(ledIndex, (AntiguaLedGroupIndexType)b, BarbudaAntiguaLedColorInterpolator.Interpolate(ledStripGroupSettings.StripGroup, groupTemperature));
							}
						}
					}

					// Advanced for every identifier so the yielded group index matches the group's
					// position even when earlier groups are skipped.
					++b;
				}
			}
		}
	}
}
