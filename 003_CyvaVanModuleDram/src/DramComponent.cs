/*
 * Drives the lighting of memory modules and reports their sensor data through the CPUID SDK.
 * Control requests enter InternalProcessControlData, which reads a controller type and an LED type
 * from the path token. It then routes the request to a single-LED, RGB or RGB Pro effect handler,
 * or to a firmware update. The effect handlers pick the target LED devices by slot order index,
 * reset them, apply the effect and hand them to a sync manager. Sensor visits walk the SPD
 * modules, then the LED devices with an overheat flag, then the timings. The device lists are
 * built lazily and cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CyvaVan.Common;
using CyvaVan.Common.DevicesDefinitions;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.DevicesSharing;
using CyvaVan.Common.DevicesDefinitions.Dram;
using CyvaVan.Common.Shared;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Dram;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Module.Common;
using CyvaVan.Module.Dram.Sync;

namespace CyvaVan.Module.Dram
{
	public class DramComponent : BaseControlledComponent, IDramComponent, IDeviceComponent, IControlLedComponent, IDeviceControl, IGroupsControlled, IDisposable
	{
		/// <summary>
		/// Overheat threshold; InternalAccept compares group temperatures against the same value,
		/// 70, written as a literal.
		/// </summary>
		private const int TempOverheatLimit = 70;

		private readonly DramTimingsComponent dramTimingsComponent;

		private readonly DramSyncManager syncManager;

		private readonly DramRgbProSyncManager proSyncManager;

		private readonly ICommunicationProvider communicationProvider;

		/// <summary>
		/// Null until the first GetLedDevices call, then built once and kept, even when empty;
		/// Dispose clears it.
		/// </summary>
		private List<DramLedDeviceBase> ledDevicesCache;

		/// <summary>
		/// An empty list means not built yet, so when a build produces nothing, GetDevices tries
		/// again on its next call.
		/// </summary>
		private List<DramDevice> devicesCache = new List<DramDevice>();

		/// <summary>
		/// Set only by RegisterGroups; InternalAccept dereferences it when the SDK is present, so
		/// groups must be registered before sensors are visited.
		/// </summary>
		private IGroupsService groupsService;

		/// <summary>
		/// Set as a side effect of GetDevices and passed to RGB Pro effects, so it stays null until
		/// GetDevices has run.
		/// </summary>
		private DramRgbProLedGeometry rgbProLedGeometry;

		/// <summary>
		/// The parser passed to the base becomes TokenParser, which decodes the controller and LED
		/// type from each request's path token.
		/// </summary>
		public DramComponent(ICommunicationProvider communicationProvider)
			: base((BaseDevicePathTokenParser)DramPathTokenParser.Instance)
		{
			this.communicationProvider = communicationProvider;
			dramTimingsComponent = new DramTimingsComponent();
			syncManager = new DramSyncManager();
			proSyncManager = new DramRgbProSyncManager();
		}

		/// <summary>
		/// Stops both sync loops before the cached LED devices are dropped.
		/// </summary>
		public void Dispose()
		{
			syncManager.Dispose();
			proSyncManager.Dispose();
			ledDevicesCache?.Clear();
		}

		public void RegisterGroups(IGroupsService groups)
		{
			groupsService = groups;
		}

		/// <summary>
		/// Sets one static color on every LED device; the settings argument is not read. RGB
		/// modules are written in parallel with immediate turn-on, and RGB Pro modules take the
		/// color concurrently on a worker thread once their sync has stopped.
		/// </summary>
		public async Task SetAllLeds(IReadableSettings settings, RgbColor color)
		{
			List<DramRgbLedDevice> list = GetLedDevices().OfType<DramRgbLedDevice>().ToList();
			// Takes these modules out of the running sync before they are given the static color.
			syncManager.ClearModules(list);
			Parallel.ForEach(list, delegate(DramRgbLedDevice module)
			{
				module.SetLedRgb(DramLedRgbMode.Static, 0, 0, new List<RgbColor> { color }, new DramSyncDelayParameters(DramLedSyncDelay.TurnOnImmediately, 0, 0, 0));
			});
			await Task.Run(async delegate
			{
				proSyncManager.StopSync();
				List<DramRgbProLedDevice> proModules = GetLedDevices().OfType<DramRgbProLedDevice>().ToList();
				await Task.WhenAll(from d in proModules
					select d.ProcessColor(color));
			});
		}

		protected override async Task InternalProcessControlData(DeviceCommunicationData data)
		{
			// Both enum values come from the same path token.
			DramControllerType enumValue = base.TokenParser.GetEnumValue<DramControllerType>(data.DevicePathToken);
			DramLedType enumValue2 = base.TokenParser.GetEnumValue<DramLedType>(data.DevicePathToken);
			// Without the SDK, control data is dropped. Memory-controller requests act only when
			// the LED type is RGB Pro, which means a firmware update; other combinations are
			// ignored.
			if (CPUIDSDK.Sdk != null)
			{
				if (enumValue == DramControllerType.Software)
				{
					switch (enumValue2)
					{
					case DramLedType.SingleLed:
						await ProcessSingleLedData(data);
						break;
					case DramLedType.RgbLed:
						await ProcessLedRgbData(data);
						break;
					case DramLedType.RgbProLed:
						await ProcessLedRgbProData(data);
						break;
					}
				}
				else if (enumValue == DramControllerType.Memory && enumValue2 == DramLedType.RgbProLed)
				{
					await UpdateFirmware(data);
				}
			}
		}

		protected override async Task InternalProcessExternalTemperatureData(DeviceCommunicationData data)
		{
			// External temperature data is not handled; the task completes at once.
			await CompletedTask.Empty;
		}

		protected override async Task InternalAccept(ISensorVisitor visitor)
		{
			if (CPUIDSDK.Sdk != null)
			{
				foreach (DramDevice device in GetDevices())
				{
					await device.Accept(visitor);
				}
				// Maps each device's serial number to whether any temperature sensor under it
				// reads at or above 70 in its group.
				Dictionary<string, bool> dictionary = new Dictionary<string, bool>();
				foreach (DeviceInstance item in GetDevices().Select((DramDevice d) => d.DeviceInstance).Distinct())
				{
					dictionary.Add(item.SerialNumber, groupsService.GetTempSensorsForParent(item).Select((SensorInstance s) => groupsService.GetGroupTemperature(s)).Any((double t) => t >= 70.0));
				}
				foreach (DramLedDeviceBase ledDevice in GetLedDevices().Distinct())
				{
					bool parameter = false;
					// The lookup uses the LED device's PartNumber against these keys; a device
					// with no matching key is visited with false.
					if (dictionary.Keys.Contains(ledDevice.PartNumber))
					{
						parameter = dictionary[ledDevice.PartNumber];
					}
					await ledDevice.Accept(visitor, parameter);
				}
			}
			// Timings are visited even when the SDK is absent.
			await dramTimingsComponent.Accept(visitor);
		}

		/// <summary>
		/// Finds the LED device of type T for each requested order index, drops indexes with no
		/// match, then sorts by OrderIndex, descending when direction is non-zero. Example: a
		/// request for [2, 0, 1] yields 0, 1, 2 with direction 0 and 2, 1, 0 otherwise.
		/// </summary>
		private IEnumerable<T> GetLedDevicesByModules<T>(List<int> modules, DramLedSpeedDirection direction) where T : DramLedDeviceBase
		{
			List<T> list = new List<T>();
			foreach (int module in modules)
			{
				T val = GetLedDevices().OfType<T>().FirstOrDefault((T d) => d.OrderIndex == module);
				if (val != null)
				{
					list.Add(val);
				}
			}
			return (from d in list
				orderby (direction != 0) ? (-d.OrderIndex) : d.OrderIndex
				select d).ToList();
		}

		private IEnumerable<DramLedDeviceBase> GetLedDevices()
		{
			if (ledDevicesCache == null)
			{
				// A chipset value of 0 caches an empty list, and the cache is not rebuilt later.
				MotherboardChipset chipset = MotherboardChipsetHelper.GetChipset(CPUIDSDK.Sdk);
				ledDevicesCache = ((chipset != 0) ? DramLedFactory.GetDramLedDevices(chipset).ToList() : new List<DramLedDeviceBase>());
			}
			List<DramLedDeviceBase> result = ledDevicesCache;
			// The sharing filter runs again on every call, so changes in what may be enumerated
			// apply without a rebuild.
			result = (from d in Enumerable.Where(result, (DramLedDeviceBase d) => DevicesSharingService.Instance.IsAllowedToEnumerate("dram", d.DeviceName))
				select d).ToList();
			return result;
		}

		private IEnumerable<DramDevice> GetDevices()
		{
			if (devicesCache.Count == 0)
			{
				MotherboardChipset chipset = MotherboardChipsetHelper.GetChipset(CPUIDSDK.Sdk);
				// The -1 defaults stand until the SDK fills the slot configuration.
				int ddr5Count = -1;
				int ddr4Count = -1;
				int slotmap = -1;
				int ddr2Count = -1;
				int modulesCount = CPUIDSDK.Sdk.GetNumberOfSPDModules();
				CPUIDSDK.Sdk.GetMemorySlotsConfig(ref ddr5Count, ref ddr4Count, ref slotmap, ref ddr2Count);
				rgbProLedGeometry = new DramRgbProLedGeometry(ddr5Count, MotherboardChipsetHelper.HasPumpOnCenter(chipset));
				int count = CPUIDSDK.Sdk.GetNumberOfDevices();
				// An undefined device count is treated as zero devices.
				if (!CPUIDSDK.Sdk.IS_I_DEFINED(count))
				{
					count = 0;
				}
				// SDK device indexes whose class is 2048 are collected. The cache is filled only
				// when their number equals the SPD module count, because SPD index i is mapped to
				// indexes[i].
				List<int> indexes = Enumerable.Range(0, count).Select((int i) => i).Where((int i) => CPUIDSDK.Sdk.GetDeviceClass(i) == 2048).ToList();
				if (indexes.Count == modulesCount)
				{
					int index = 0;
					// LED-capable modules are added first, then modules without LEDs.
					devicesCache.AddRange(GetDevices(nonetype: false, modulesCount, slotmap, chipset, indexes, ref index));
					devicesCache.AddRange(GetDevices(nonetype: true, modulesCount, slotmap, chipset, indexes, ref index));
				}
			}
			return devicesCache;
		}

		/// <summary>
		/// Builds a DramDevice for each SPD module of the requested kind, ordered by slot order and
		/// numbered from 0 within this list by n. The slot index advances for every module,
		/// whatever its kind, so both passes give each module the same slot.
		/// </summary>
		private List<DramDevice> GetDevices(bool nonetype, int count, int slotmap, MotherboardChipset chipset, List<int> indexes, ref int index)
		{
			int slotIndex = 0;
			byte n = 0;
			int localIndex = index;
			List<DramDevice> list = Enumerable.Range(0, count).Select(delegate(int i)
			{
				// Skips slots whose bit is clear in the slot map, so each listed module takes the
				// next populated slot. For a map of 0b1010 the first module gets slot 1 and the
				// second gets slot 3. A map with fewer set bits than modules gives no device for the
				// remaining modules.
				while (slotIndex < 32 && ((slotmap >> slotIndex) & 1) == 0)
				{
					slotIndex++;
				}
				if (slotIndex >= 32)
				{
					return null;
				}
				int slot = slotIndex++;
				// The LED type is derived from the module's SPD part number.
				DramLedType ledType = MotherboardChipsetHelper.GetLedType(CPUIDSDK.Sdk.GetSPDModulePartNumber(i));
				return ((ledType != 0 && !nonetype) || (ledType == DramLedType.None && nonetype)) ? new
				{
					spdIndex = i,
					orderIndex = MotherboardChipsetHelper.GetSlotOrder(chipset, slot)
				} : null;
			}).Where(item => item != null).OrderBy(item => item.orderIndex)
				.Select(item => new DramDevice(CPUIDSDK.Sdk, item.spdIndex, indexes[item.spdIndex], n++))
				.ToList();
			index = localIndex;
			return list;
		}

		private async Task ProcessSingleLedData(DeviceCommunicationData data)
		{
			base.TokenParser.GetEnumValue<DramControllerType>(data.DevicePathToken);
			// Payload layout: byte 0 is the mode, 1 brightness, 2 plateau, 3 slope, 4 sync delay
			// and 5 direction. Byte 6 is skipped, and byte 7 onward lists the module order
			// indexes.
			DramLedMode mode = (DramLedMode)data.Data[0];
			byte brightness = data.Data[1];
			byte plateau = data.Data[2];
			byte slope = data.Data[3];
			DramLedSyncDelay delay = (DramLedSyncDelay)data.Data[4];
			DramLedSpeedDirection direction = (DramLedSpeedDirection)data.Data[5];
			_ = data.Data[6];
			List<int> modules = data.Data.Skip(7).Select((byte i) => (int)i)
				.ToList();
			IEnumerable<DramSingleLedDevice> ledDevicesByModules = GetLedDevicesByModules<DramSingleLedDevice>(modules, direction);
			int singleColorLedTiming = DramTimingsHelper.GetSingleColorLedTiming(mode, plateau, slope);
			syncManager.ClearModules(ledDevicesByModules);
			await InitialSingleLedSetup(ledDevicesByModules, mode, brightness, plateau, slope, singleColorLedTiming, delay);
			// A mode with value 0 leaves the modules as set, with no sync.
			if (mode != 0)
			{
				syncManager.SetupSync(singleColorLedTiming, delay, ledDevicesByModules);
			}
		}

		/// <summary>
		/// The request waits for it, so its exceptions reach the caller. All modules are first set
		/// to static full-level light (63), then the requested effect is applied, so every module
		/// starts from the same state.
		/// </summary>
		private async Task InitialSingleLedSetup(IEnumerable<DramSingleLedDevice> modules, DramLedMode mode, byte brightness, byte plateau, byte slope, int timing, DramLedSyncDelay delay)
		{
			List<DramSingleLedDevice> module = modules.ToList();
			foreach (DramSingleLedDevice item in module)
			{
				await item.SetLed(DramLedMode.Static, 63, 0, 0, new DramSyncDelayParameters(DramLedSyncDelay.TurnOnImmediately, 0, 0, 0));
			}
			foreach (DramSingleLedDevice item2 in module)
			{
				await item2.SetLed(mode, brightness, plateau, slope, new DramSyncDelayParameters(delay, module.Count, 1, timing));
			}
		}

		private async Task ProcessLedRgbData(DeviceCommunicationData data)
		{
			base.TokenParser.GetEnumValue<DramControllerType>(data.DevicePathToken);
			// Payload layout: byte 0 is the mode, 1 plateau, 2 slope, 3 sync delay and 4
			// direction. Byte 5 is skipped, and byte 6 is the color count. Bytes 7 to 27 hold
			// seven RGB triples, and byte 28 onward lists the module order indexes.
			DramLedRgbMode mode = (DramLedRgbMode)data.Data[0];
			byte plateau = data.Data[1];
			byte slope = data.Data[2];
			DramLedSyncDelay delay = (DramLedSyncDelay)data.Data[3];
			DramLedSpeedDirection direction = (DramLedSpeedDirection)data.Data[4];
			_ = data.Data[5];
			int num = data.Data[6];
			List<RgbColor> list = new List<RgbColor>();
			if (mode != DramLedRgbMode.RainbowWave)
			{
				for (int i = 0; i < 7; i++)
				{
					RgbColor item = new RgbColor(data.Data[7 + i * 3], data.Data[7 + i * 3 + 1], data.Data[7 + i * 3 + 2]);
					list.Add(item);
				}
			}
			else
			{
				// Rainbow wave ignores the sent colors and count and uses seven generated colors.
				list = DramLedRgbSyncSetSettings.CreateRainbowColors();
				num = 7;
			}
			List<int> modules = data.Data.Skip(28).Select((byte i) => (int)i)
				.ToList();
			IEnumerable<DramRgbLedDevice> ledDevicesByModules = GetLedDevicesByModules<DramRgbLedDevice>(modules, direction);
			int rgbLedTiming = DramTimingsHelper.GetRgbLedTiming(mode, plateau, slope, num);
			syncManager.ClearModules(ledDevicesByModules);
			// Only the first num colors are used; with num = 3 the first three triples are sent.
			await InitialRgbLedSetup(ledDevicesByModules, mode, list.Take(num).ToList(), plateau, slope, rgbLedTiming, delay);
			if (mode != 0)
			{
				syncManager.SetupSync(rgbLedTiming, delay, ledDevicesByModules);
			}
		}

		/// <summary>
		/// Runs on a worker thread under the devices guard lock. Every module is blacked out before
		/// any effect is set, because the second parallel loop starts only after the first
		/// finishes. Each module gets its list position i, so the delay stagger follows the
		/// direction-sorted order.
		/// </summary>
		private async Task InitialRgbLedSetup(IEnumerable<DramRgbLedDevice> modules, DramLedRgbMode mode, List<RgbColor> colors, byte plateau, byte slope, int timing, DramLedSyncDelay delay)
		{
			await Task.Run(delegate
			{
				using (new ElmetecThreadDevicesGuardLock())
				{
					List<DramRgbLedDevice> listOfModules = modules.ToList();
					Parallel.For(0, listOfModules.Count, delegate(int i)
					{
						listOfModules[i].SetBlack();
					});
					Parallel.For(0, listOfModules.Count, delegate(int i)
					{
						listOfModules[i].SetLedRgb(mode, plateau, slope, colors, new DramSyncDelayParameters(delay, listOfModules.Count, i, timing));
					});
				}
			});
		}

		private async Task ProcessLedRgbProData(DeviceCommunicationData data)
		{
			// The whole payload is parsed into RGB Pro settings.
			DramRgbProSetLedSettings settings = DramRgbProSetLedSettings.FromBytes(data.Data);
			await InitialLedRgbProSetup(settings);
		}

		private async Task InitialLedRgbProSetup(DramRgbProSetLedSettings settings)
		{
			await Task.Run(async delegate
			{
				// Sync is stopped first, then every module applies the effect concurrently, and
				// sync restarts over the same modules once all are done.
				proSyncManager.StopSync();
				List<DramRgbProLedDevice> modules = GetLedDevices().OfType<DramRgbProLedDevice>().Distinct()
					.ToList();
				await Task.WhenAll(from d in modules
					select d.ProcessEffect(rgbProLedGeometry, settings));
				await proSyncManager.StartSync(modules);
			});
		}

		private async Task UpdateFirmware(DeviceCommunicationData data)
		{
			// Byte 0 is the target order index; the remaining bytes hold the firmware file path.
			byte index = data.Data[0];
			byte[] array = new byte[data.Data.Length - 1];
			Buffer.BlockCopy(data.Data, 1, array, 0, array.Length);
			string filePath = ByteDataDeserializer.ConvertStringFromBytes(array);
			DramLedDeviceBase dramLedDeviceBase = ledDevicesCache.FirstOrDefault((DramLedDeviceBase d) => d.OrderIndex == index);
			// If no device has that index, or it is not RGB Pro, the method returns before sync is
			// paused.
			if (!(dramLedDeviceBase is DramRgbProLedDevice))
			{
				return;
			}
			// Sync is paused for the update and resumed only after it completes; if the update
			// throws, Resume is not reached.
			proSyncManager.Pause();
			DramRgbProLedDevice dramRgbProLedDevice = dramLedDeviceBase as DramRgbProLedDevice;
			// Progress data and post-update data are both forwarded to the communication provider,
			// which the cast requires to be an ISensorVisitor.
			Action<DeviceCommunicationData> processSensorData = delegate(DeviceCommunicationData p)
			{
				((ISensorVisitor)communicationProvider).Visit(p);
			};
			Action<DeviceCommunicationData> postProcessFunction = delegate(DeviceCommunicationData e)
			{
				((ISensorVisitor)communicationProvider).Visit(e);
			};
			await dramRgbProLedDevice.UpdateFirmware(filePath, processSensorData, postProcessFunction);
			await proSyncManager.Resume();
		}
	}
}
