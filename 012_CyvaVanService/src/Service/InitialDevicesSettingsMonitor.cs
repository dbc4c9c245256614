/*
 * Pushes stored user settings to devices once each, by turning settings into controller data and
 * passing it to the devices monitor's OnControllerData. Visit skips any device already recorded in
 * handledDevices, and most handlers record the device after sending its settings. Zalvivo data
 * records the device only for its Unknown token, and Barbuda records it without sending anything.
 * DRAM LED handling never records the device; instead it tracks the LED sensors already covered in
 * handledDramLedSensors. ClearHandledDevices empties both collections, so the next Visit sends
 * settings again.
 */
using System;
using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.Coolit;
using System.Linq;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Dram;
using CyvaVan.Common.Shared.DataSerialization.Zalvivo;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Dram;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.DevicesDefinitions.Zalvivo;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Service.Utils;
using CyvaVan.Module.HidDevices.Coolit;
using CyvaVan.Common.DevicesDefinitions.PowerSupplyUnit;
using CyvaVan.Common.Shared.DataSerialization.PowerSupplyUnit;

namespace CyvaVan.Service.Service
{
	internal class InitialDevicesSettingsMonitor : DeviceDataHandlerBase, ISensorVisitor

	{
		#region Private fields

		private readonly ISettingsShared settingsSource;
		private readonly DevicesMonitor devicesMonitor;

		/// <summary>
		/// Devices whose initial settings have already been sent; being a set, adding a device
		/// twice has no effect.
		/// </summary>
		private readonly HashSet<DeviceInstance> handledDevices = new HashSet<DeviceInstance>();
		/// <summary>
		/// DRAM LED sensors already covered by a sync set that was sent; DRAM handling checks this
		/// list instead of handledDevices.
		/// </summary>
		private List<SensorInstance> handledDramLedSensors = new List<SensorInstance>();

		#endregion

		#region Constructor

		public InitialDevicesSettingsMonitor(ISettingsShared settings, DevicesMonitor monitor)
		{
			this.settingsSource = settings;
			this.devicesMonitor = monitor;
		}

		#endregion

        #region ISensorVisitor

		public ISettingsShared Settings
		{
			get { return this.settingsSource; }
		}

		public void Visit(DeviceCommunicationData communicationData)
		{
			// Only devices not yet recorded reach DoHandleDeviceData from the base class; recorded
			// devices are skipped silently.
			if (!this.handledDevices.Contains(communicationData.DeviceInfo))
				this.DoHandleDeviceData(communicationData);
		}

        public void ClearHandledDevices()
        {
            // Both collections are cleared together, so every device, including each DRAM LED,
            // gets its settings reapplied on its next visit.
            this.handledDevices.Clear();
            this.handledDramLedSensors.Clear();
        }

        #endregion

        #region IDeviceDataHandler overrides

		protected override void HandleZalvivoData(DeviceCommunicationData data)
		{
			var pathParser = ZalvivoPathTokenParser.Instance;
			var factory = new DeviceCommunicationDataFactory(data.DeviceInfo, pathParser);
			var sensorType = pathParser.GetEnumValue<ZalvivoSensorType>(data.DevicePathToken);
			// Only the Unknown token triggers setup; the device is marked handled only inside this
			// branch, so other Zalvivo sensor tokens never mark it.
			if (sensorType == ZalvivoSensorType.Unknown)
			{
				// The data bytes of the Unknown token are read as the model string, which sets the
				// PCIe channel count below.
				string model = ByteDataDeserializer.ConvertStringFromBytes(data.Data);
				// Channel i maps to the i-th enum value in declaration order, so a model's PCIe
				// channel count must not exceed the number of enum values or the indexing throws.
				var a12Channels = EnumsUtil.GetAllValuesEnum<ZalvivoOutput12VIndexType>().ToList();
				// Handle OCP
				int pciechannels = ZalvivoDeviceDefinition.GetPCIeChannelsCount(model);
				for (int i = 0; i < pciechannels; i++)
				{
					ZalvivoOutput12VIndexType index = a12Channels[i];
					PSUOCPSettings ocpSettings = this.ReadPSUOCPSettings(data.DeviceInfo, i, model);

					// A disabled OCP sends only the enable bit set to false; an enabled OCP sends
					// only the fault limit, not the enable bit.
					if (!ocpSettings.EnableOCP)
					{
						DeviceCommunicationData enableOCPData = factory.CreateData(ocpSettings.EnableOCP, ZalvivoControllerType.OCPEnabledBit, index);
						this.devicesMonitor.OnControllerData(enableOCPData);
					}
					else
					{
						DeviceCommunicationData valueOCPData = factory.CreateData(ocpSettings.FaultLimit, ZalvivoControllerType.OCPValueBits, index);
						this.devicesMonitor.OnControllerData(valueOCPData);
					}
				}

				// Handle Fancontrol
				var fanSettings = this.ReadConfigurableFanSettings(data.DeviceInfo, "Fan");
				foreach (DeviceCommunicationData commData in PSUCommunicationDataHelper.CreateZalvivoFanCommunicationDataFromSettings(fanSettings))
				{
					this.devicesMonitor.OnControllerData(commData);
				}			
            
				this.handledDevices.Add(data.DeviceInfo);
			}
		}

		protected override void HandleHXPsuData(DeviceCommunicationData data)
		{
			var factory = new DeviceCommunicationDataFactory(data.DeviceInfo, PowerSupplyUnitPathTokenParser.Instance);
			// Handle OCP
			PSUOCPSettings ocpSettings = this.ReadPSUOCPSettings(data.DeviceInfo, 0);
			DeviceCommunicationData enableOCPData = factory.CreateData(ocpSettings.EnableOCP, PowerSupplyUnitControllerType.CombinedOCPEnable);
			this.devicesMonitor.OnControllerData(enableOCPData);

			// Handle Fancontrol
			var fanSettings = this.ReadConfigurableFanSettings(data.DeviceInfo, "Fan");
			foreach (DeviceCommunicationData commData in PSUCommunicationDataHelper.CreatePowerSupplyUnitFanCommunicationDataFromSettings(fanSettings))
			{
				this.devicesMonitor.OnControllerData(commData);
			}

			this.handledDevices.Add(data.DeviceInfo);
		}


		protected override void HandleAsetekData(DeviceCommunicationData data)
		{
			DeviceInstance device = data.DeviceInfo;
			// Sends three separate controller commands in order: LED, then fan curve, then pump
			// curve, before recording the device.
			LiquidCoolerSettings settings = this.settingsSource.GetLiquidCooler(new SensorInstance(device, "LED")); 
			DeviceCommunicationData ledData = AsetekCommunicationDataHelper.CreateInitialCommunicationDataFromSettings(settings);
			this.devicesMonitor.OnControllerData(ledData);

			// The fan or pump type only matters when no stored setting exists and a default has to
			// be built.
			ConfigurableFanSetting curvedFanSettings = this.ReadConfigurableFanSettings(device, "Fan", FanPumpType.Fan);
			DeviceCommunicationData curveFanData = AsetekCommunicationDataHelper.CreateFanCommunicationDataFromSettings(curvedFanSettings);
			this.devicesMonitor.OnControllerData(curveFanData);

			ConfigurableFanSetting curvedPumpSettings = this.ReadConfigurableFanSettings(device, "Pump", FanPumpType.Pump);
			DeviceCommunicationData curvePumpData = AsetekCommunicationDataHelper.CreatePumpCommunicationDataFromSettings(curvedPumpSettings);
			this.devicesMonitor.OnControllerData(curvePumpData);

			this.handledDevices.Add(device);
		}

		protected override void HandleCoolitData(DeviceCommunicationData data)
		{
			DeviceInstance device = data.DeviceInfo;

			// One LED command is sent for each sensor address the model supports.
			foreach (var instancePair in this.CreateInstances(CoolitSensorType.Led, device))
			{
				// Retrieves the data from user settings or from the default if not found
				DeviceCommunicationData ledData =
					CoolitCommunicationDataHelper.CreateLedCommunicationDataFromSettings(
						instancePair.Item1,
						this.settingsSource.GetCoolitLedSettings(instancePair.Item2, false) ?? CoolitLedSettings.CreateDefault(instancePair.Item2));

				this.devicesMonitor.OnControllerData(ledData);
			}

			this.handledDevices.Add(device);
		}

		protected override void HandleBarbudaData(DeviceCommunicationData data)
		{
			// Nothing is sent for this device type; recording it only keeps later visits from
			// reaching this handler.
			var device = data.DeviceInfo;
			
			this.handledDevices.Add(device);
		}

		protected override void HandleDramLedData(DeviceCommunicationData data)
		{
			var device = data.DeviceInfo;
			// The LED name is one-based from the device index: for example, Index 0 gives "LED
			// #1".
			var sensorStandard = new SensorInstance(device, $@"LED #{device.Index + 1}");
			// LEDs already covered by an earlier sync set are skipped; because the device itself
			// is never recorded, every visit reaches this check.
			if (this.handledDramLedSensors.Contains(sensorStandard))
				return;
			DramLedType ledType = DramPathTokenParser.Instance.GetEnumValue<DramLedType>(data.DevicePathToken);

			// Token types other than RGB and Single send nothing and record nothing, so they are
			// handled again on every visit.
			switch (ledType)
			{
				case DramLedType.RGB:
					this.HandleDramLedRgbData(sensorStandard, data);
					break;
				case DramLedType.Single:
					this.HandleDramLedSingleData(sensorStandard, data);
					break;
			}		
		}
		#endregion

		#region Methods

		/// <summary>
		/// Yields lazily, one pair per address 0 to count-1; the name comes from type, address and
		/// model, so a count of 0 yields nothing.
		/// </summary>
		private IEnumerable<Tuple<CoolitSensorAddress, SensorInstance>> CreateInstances(CoolitSensorType type, DeviceInstance deviceInstance)
		{
			CoolitModel model = CoolitUtils.GetModelFromPid(deviceInstance.DeviceTypeInfo.Pid);
			int count = CoolitUtils.GetMaxSensorsCount(model, type);
			for (int i = 0; i < count; i++)
			{
				CoolitSensorAddress sensor = (CoolitSensorAddress)i;
				var newInstance = new SensorInstance(deviceInstance, CoolitUtils.GetCoolitSensorName(type, sensor, model));
				yield return new Tuple<CoolitSensorAddress, SensorInstance>(sensor, newInstance);
			}
		}

		/// <summary>
		/// Model is null for callers that do not pass it, as HX handling does.
		/// </summary>
		private PSUOCPSettings ReadPSUOCPSettings(DeviceInstance device, int index, string model = null)
		{
			var pageInstance = new PSUOCPPageInstance(device, model, index);
			return this.settingsSource.GetOCPSettings(pageInstance);
		}

		private ConfigurableFanSetting ReadConfigurableFanSettings(DeviceInstance device, string originalName, FanPumpType fanPumpType = default(FanPumpType))
		{
			var inst = new SensorInstance(device, originalName);
			var setting = this.settingsSource.GetFanSettings(inst, false);
			// Falls back to a new setting from the current profile when nothing is stored; an
			// omitted fanPumpType uses the enum's default value.
			return setting ?? new ConfigurableFanSetting(inst, this.settingsSource.GetProfileSetting(this.settingsSource.CurrentProfile), fanPumpType);
		}

		private void HandleDramLedRgbData(SensorInstance sensor, DeviceCommunicationData data)
		{
			var device = data.DeviceInfo;
			DramLedRgbSyncSetSettings rgbLedSyncSettings = this.settingsSource.GetDramLedRgbSyncSetSettings(sensor, false);		
				
			var ledSyncData = DramCommunicationDataHelper.CreateLedCommunicationDataFromSettings(rgbLedSyncSettings, data.DeviceInfo, DramLedType.RGB);
			this.devicesMonitor.OnControllerData(ledSyncData);

			// Bytes from offset 28 onward are treated as zero-based LED indices in the sent sync
			// set, and each one is recorded so that those LEDs return early later; for example,
			// byte value 2 records "LED #3".
			for (int i = 28; i < ledSyncData.Data.Length; i++)
			{
				var syncedSensor = new SensorInstance(device, $@"LED #{ledSyncData.Data[i] + 1}");
				this.handledDramLedSensors.Add(syncedSensor);
			}
		}

		private void HandleDramLedSingleData(SensorInstance sensor, DeviceCommunicationData data)
		{
			var device = data.DeviceInfo;
			DramLedSyncSetSettings singleLedSyncSettings = this.settingsSource.GetDramLedSyncSetSettings(sensor, false);

			DeviceCommunicationData ledSyncData = DramCommunicationDataHelper.CreateLedCommunicationDataFromSettings(singleLedSyncSettings, data.DeviceInfo, DramLedType.Single);
			this.devicesMonitor.OnControllerData(ledSyncData);

			// Same recording as the RGB case, but reading LED indices from offset 7 onward.
			for (int i = 7; i < ledSyncData.Data.Length; i++)
			{
				var syncedSensor = new SensorInstance(device, $@"LED #{ledSyncData.Data[i] + 1}");
				this.handledDramLedSensors.Add(syncedSensor);
			}
		}
		#endregion
	}
}
