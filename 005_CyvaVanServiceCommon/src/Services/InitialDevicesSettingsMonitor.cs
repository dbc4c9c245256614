/*
 * Pushes the current profile's stored settings to devices as they are reported, and does so once
 * per device for each profile. Visit receives batches of communication data, skips devices already
 * marked handled and passes the rest to the base class's DoHandleDeviceData. That method
 * dispatches to the per-family hooks overridden here. Each hook reads settings (falling back to
 * built defaults), turns them into controller messages for the devices monitor's OnControllerData,
 * and marks the device handled. DRAM LED modules are tracked per module instead of per device, and
 * RGB Pro modules are batched by a one-second timer into one message.
 */
namespace CyvaVan.Service.Common.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Timers;

    using CyvaVan.Common.DevicesDefinitions.Coolit;
    using CyvaVan.Common.DevicesDefinitions.Common;
    using CyvaVan.Common.DevicesDefinitions.Dram;
    using CyvaVan.Common.DevicesDefinitions.Zalvivo;
    using CyvaVan.Common.DevicesDefinitions.PowerSupplyUnit;
    using CyvaVan.Common.DevicesDefinitions.ProDevices;
    using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
    using CyvaVan.Common.Shared.Communication;
    using CyvaVan.Common.Shared.DataSerialization;
    using CyvaVan.Common.Shared.DataSerialization.Dram;
    using CyvaVan.Common.Shared.DataSerialization.Zalvivo;
    using CyvaVan.Common.Shared.DataSerialization.PowerSupplyUnit;
    using CyvaVan.Common.Shared.DevicesData;
    using CyvaVan.Common.Shared.Settings;
    using CyvaVan.Common.Shared.Settings.CachedSettings;
    using CyvaVan.Common.Shared.Settings.Led;
    using CyvaVan.Common.Shared.Utils;
    using CyvaVan.Module.HidDevices.Coolit;
    using CyvaVan.Service.Common.Interfaces;
    using DeviceIdentity = CyvaVan.Common.DevicesDefinitions.Common.DeviceIdentity;


    /// <summary>
    /// Responsible to monitor initial devices settings for every device data
    /// This was created to keep settings application and to override them if no settings exist in cache
    /// </summary>
    public class InitialDevicesSettingsMonitor : DeviceDataHandlerBase, IInitialDevicesSettingsMonitor, ISensorVisitor
    {
        /// <summary>
        /// Source of every setting read here; the current profile name also comes from it and
        /// drives re-initialisation in Visit.
        /// </summary>
        private readonly IReadableSettings settingsSource;

        /// <summary>
        /// Sink for every controller message built from settings.
        /// </summary>
        private readonly IDevicesMonitor devicesMonitor;

        /// <summary>
        /// Devices whose initial settings have already been sent for handledProfile; Visit skips
        /// these, and the removal methods take devices out so they are initialised again.
        /// </summary>
        private readonly HashSet<DeviceInstance> handledDevices = new HashSet<DeviceInstance>();

        /// <summary>
        /// The profile whose settings the handled devices were given.
        /// </summary>
        private string handledProfile;

        /// <summary>
        /// DRAM modules, by "DIMM #n" sensor, already covered by a sent LED message. DRAM LED data
        /// never goes into handledDevices, so this list alone prevents repeat sends for each
        /// module.
        /// </summary>
        private List<SensorInstance> handledDramLedSensors = new List<SensorInstance>();

        /// <summary>
        /// RGB Pro DRAM sensors waiting for the timer to send them together. It is filled on the
        /// Visit thread and drained on the timer thread, and handlingListLock guards the add and
        /// the drain.
        /// </summary>
        private List<SensorInstance> handledDramRgbProLedSensors = new List<SensorInstance>();

        /// <summary>
        /// Debounce timer for RGB Pro DRAM; it is null until the first RGB Pro module arrives.
        /// </summary>
        private System.Timers.Timer handlingTimer = null;

        /// <summary>
        /// Taken around adding to and draining handledDramRgbProLedSensors.
        /// </summary>
        private Object handlingListLock = new Object();

        /// <summary>
        /// Initializes a new instance of the <see cref="InitialDevicesSettingsMonitor"/> class.
        /// </summary>
        /// <param name="settings">Settings source</param>
        /// <param name="monitor">Devices monitor source</param>
        public InitialDevicesSettingsMonitor(IReadableSettings settings, IDevicesMonitor monitor)
        {
            // The constructor only stores its arguments; nothing is read or sent until Visit is
            // called.
            this.settingsSource = settings;
            this.devicesMonitor = monitor;
        }

        /// <summary>
        /// Gets the settings source
        /// </summary>
        public IReadableSettings Settings
        {
            get { return this.settingsSource; }
        }

        /// <summary>
        /// Called from outside by the sensor containing communication data
        /// </summary>
        /// <param name="communicationData">Communication Data</param>
        public void Visit(DeviceCommunicationData[] communicationData)
        {
            // After a switch to another profile every device is given that profile's settings.
            if (this.handledProfile != this.settingsSource.CurrentProfile)
            {
                // On the first Visit handledProfile is null, so any non-null profile name takes
                // this branch; the clear is then a no-op.
                this.handledProfile = this.settingsSource.CurrentProfile;
                // Emptying the sets makes every device in this and later batches fall through to
                // DoHandleDeviceData again.
                this.ClearHandledDevices();
            }

            foreach (var data in communicationData)
            {
                // A device is skipped only if a handler has called AddHandled for it. Zalvivo data
                // with a non-PSU token and all DRAM LED data are offered again on every Visit.
                if (this.handledDevices.Contains(data.DeviceInfo))
                {
                    continue;
                }

                // Runs synchronously, so controller messages for a device are sent before the next
                // element of the batch is looked at.
                this.DoHandleDeviceData(data);
            }
        }

        /// <summary>
        /// Clear all handled devices
        /// </summary>
        public void ClearHandledDevices()
        {
            this.handledDevices.Clear();
            // The pending RGB Pro list is not touched here; anything already queued is still sent
            // when the timer fires.
            this.handledDramLedSensors.Clear();
        }

        /// <summary>
        ///  Directly remove initial settings for specified pids
        /// </summary>
        /// <param name="pids">Device pids</param>
        public void RemoveInitialSettings(List<string> pids)
        {
            // Matches on the device type's Pid, so every handled device of a listed type is
            // removed at once.
            this.handledDevices.RemoveWhere(p => pids.Contains(p.DeviceTypeInfo.Pid));
            // DRAM LED modules are not in handledDevices, so the literal pids "dram" and "dramled"
            // are the only way this overload resets them, and it resets all of them.
            if (pids.Any(p => p == "dram" || p == "dramled"))
            {
                // Clears every DRAM module, not only those of the listed devices, so all DRAM LED
                // settings are sent again on the next Visit.
                this.handledDramLedSensors.Clear();
            }
        }

        /// <summary>
        /// Directly remove initial settings for a device
        /// </summary>
        /// <param name="deviceInstance">Device instance</param>
        public void RemoveInitialSettings(DeviceInstance deviceInstance)
        {
            // Only handledDevices changes; DRAM module entries in handledDramLedSensors stay, so
            // this overload does not re-initialise DRAM LEDs.
            this.handledDevices.Remove(deviceInstance);
        }

        /// <summary>
        /// Single place where a device is marked handled; handlers call it either before or after
        /// sending, and that order decides whether a failure during sending leads to a retry.
        /// </summary>
        private void AddHandled(DeviceInstance info)
        {
            this.handledDevices.Add(info);
        }

        #region Handling methods
        /// <summary>
        /// AddHandled runs only at the end of the PSU branch, so an exception while sending leaves
        /// the device unhandled and it is tried again on the next Visit.
        /// </summary>
        protected override void HandleZalvivoData(DeviceCommunicationData data)
        {
            var parser = ZalvivoPathTokenParser.Instance;
            var factory = new DeviceCommunicationDataFactory(data.DeviceInfo, parser);

            // Only the PSU token starts initialisation for this device. Other Zalvivo tokens
            // leave the device unhandled, so it is offered again on the next Visit.
            if (parser.GetEnumValue<ZalvivoSensorType>(data.DevicePathToken) == ZalvivoSensorType.PSU)
            {
                // The model string read from the payload selects the channel count and is also
                // passed into the OCP settings lookup for each channel.
                var model = ByteDataDeserializer.ConvertStringFromBytes(data.Data);
                var pcieIndexes = EnumsUtil.GetAllValuesEnum<ZalvivoOutput12VIndexType>().ToList();

                // The channel count comes from the model string. It must not exceed the number of
                // ZalvivoOutput12VIndexType values, because pcieIndexes[i] below has no bounds
                // check.
                int pcieChannelsCount = ZalvivoDeviceDefinition.GetPCIeChannelsCount(model);

                // Channels are numbered from zero here, and i serves both as the settings page
                // index and as the position in pcieIndexes.
                for (int i = 0; i < pcieChannelsCount; ++i)
                {
                    var pcieIndex = pcieIndexes[i];

                    // For each channel, settings come from a page keyed by device, model and
                    // channel index.
                    var ocpSettings = this.ReadPSUOCPSettings(data.DeviceInfo, i, model);

                    // Exactly one message is sent per channel. When OCP is disabled, only the
                    // disabled flag goes out on Output12VOne. When it is enabled, only the fault
                    // limit goes out on Output12VTwo.
                    if (!ocpSettings.EnableOCP)
                    {
                        var pcieOcpCommunicationData = factory.CreateData(ocpSettings.EnableOCP, ZalvivoControllerType.Output12VOne, pcieIndex);
                        this.devicesMonitor.OnControllerData(pcieOcpCommunicationData);
                        continue;
                    }

                    // Enabled channels send no enable flag, only the limit.
                    var pcieLimitCommunicationData = factory.CreateData(ocpSettings.FaultLimit, ZalvivoControllerType.Output12VTwo, pcieIndex);
                    this.devicesMonitor.OnControllerData(pcieLimitCommunicationData);
                }

                // Fan settings are read once for the whole unit under the sensor name "Fan". PSU
                // callers leave the fan/pump type at its enum default.
                var fanSettings = this.ReadConfigurableFanSettings(data.DeviceInfo, "Fan");
                // The helper can return several messages, and all of them are sent in order.
                var settingsDataEnum = PSUCommunicationDataHelper.CreateZalvivoFanCommunicationDataFromSettings(fanSettings);
                foreach (var settingData in settingsDataEnum)
                {
                    this.devicesMonitor.OnControllerData(settingData);
                }

                this.AddHandled(data.DeviceInfo);
            }
        }

        protected override void HandleHXPsuData(DeviceCommunicationData data)
        {
            // Unlike the Zalvivo path, this handler does not check the path token, so any data
            // routed here initialises the device.
            var factory = new DeviceCommunicationDataFactory(data.DeviceInfo, PowerSupplyUnitPathTokenParser.Instance);
            // A single OCP page at index 0, with no model string.
            var ocpSettings = this.ReadPSUOCPSettings(data.DeviceInfo, 0);
            // Only the OCP enable flag is sent; no fault limit is written for this family.
            var ocpCommunicationData = factory.CreateData(ocpSettings.EnableOCP, PowerSupplyUnitControllerType.OCPSource);
            this.devicesMonitor.OnControllerData(ocpCommunicationData);

            var fanSettings = this.ReadConfigurableFanSettings(data.DeviceInfo, "Fan");
            var settingsDataEnum = PSUCommunicationDataHelper.CreatePowerSupplyUnitFanCommunicationDataFromSettings(fanSettings);
            foreach (var settingData in settingsDataEnum)
            {
                this.devicesMonitor.OnControllerData(settingData);
            }

            // Marked last, so a failure in any send above leaves the device to be retried on the
            // next Visit.
            this.AddHandled(data.DeviceInfo);
        }

        protected override void HandleAsetekData(DeviceCommunicationData data)
        {
            // Three messages are sent in a fixed order: LED, fan, pump.
            var device = data.DeviceInfo;

            // Handle led colors
            var ledSettings = this.settingsSource.GetLiquidCooler(new SensorInstance(device, "LED"));
            // LED settings are used as returned, with no default fallback, whereas fan and pump
            // fall back to built defaults.
            var ledCommunicationData = AsetekCommunicationDataHelper.CreateInitialCommunicationDataFromSettings(ledSettings);
            this.devicesMonitor.OnControllerData(ledCommunicationData);

            // Handle fan settings
            var fanSettings = this.ReadConfigurableFanSettings(device, "Fan", FanPumpType.FAN);
            var fanCommunicationData = AsetekCommunicationDataHelper.CreateFanCommunicationDataFromSettings(fanSettings);
            this.devicesMonitor.OnControllerData(fanCommunicationData);

            // Handle pump settings
            var pumpSettings = this.ReadConfigurableFanSettings(device, "Pump", FanPumpType.PUMP);
            var pumpCommunicationData = AsetekCommunicationDataHelper.CreatePumpCommunicationDataFromSettings(pumpSettings);
            this.devicesMonitor.OnControllerData(pumpCommunicationData);

            // Marked only after all three sends succeed.
            this.AddHandled(device);
        }

        protected override void HandleAsetekProData(DeviceCommunicationData data)
        {
            var device = data.DeviceInfo;

            // Handle led colors
            var ledSettings = this.settingsSource.GetAsetekProLedColorSensorSettings(new SensorInstance(device, "LED"));
            // LED settings can produce several messages, and each is sent separately.
            var ledCommunicationDatas = AsetekProCommunicationDataHelper.CreateLedCommunicationDataFromSettings(ledSettings);
            foreach (var ledCommunicationData in ledCommunicationDatas)
            {
                this.devicesMonitor.OnControllerData(ledCommunicationData);
            }

            // Handle fan settings
            var settingsFansCount = DeviceIdentity.Elmetec.GetAsetekProFanCount(data.DeviceInfo.DeviceTypeInfo.Pid);
            for (byte i = 0; i < settingsFansCount; ++i)
            {
                // Sensor names are one-based while the index passed to the helper is zero-based.
                var fanSettings = this.ReadConfigurableFanSettings(device, $"Fan #{i + 1}", FanPumpType.FAN);
                var fanCommunicationData = AsetekProCommunicationDataHelper.CreateFanCommunicationDataFromSettings(fanSettings, i);
                this.devicesMonitor.OnControllerData(fanCommunicationData);
            }

            // Handle pump settings
            var pumpSettings = this.ReadConfigurableFanSettings(device, "Pump", FanPumpType.PUMP);
            var pumpCommunicationData = AsetekProCommunicationDataHelper.CreatePumpCommunicationDataFromSettings(pumpSettings);
            this.devicesMonitor.OnControllerData(pumpCommunicationData);
            // A default curve message built only from the device identity follows the pump
            // settings.
            var defaultPumpCurveCommunicationData = AsetekProCommunicationDataHelper.CreateFanDefaultCurveCommunicationData(data.DeviceInfo);
            this.devicesMonitor.OnControllerData(defaultPumpCurveCommunicationData);

            // Marked after all fan, pump and curve messages are sent.
            this.AddHandled(device);
        }

        protected override void HandleCoolitData(DeviceCommunicationData data)
        {
            var device = data.DeviceInfo;

            // One message is sent per LED address the model supports, and addresses with no stored
            // settings get CoolitLedSettings defaults.
            foreach (var ledSensorTuple in this.CreateInstances(CoolitSensorType.LED, device))
            {
                var coolitLedSettings = this.settingsSource.GetCoolitLedSettings(ledSensorTuple.Item2) ?? CoolitLedSettings.CreateDefault(ledSensorTuple.Item2);
                var coolitCommunicationData = CoolitCommunicationDataHelper.CreateLedCommunicationDataFromSettings(ledSensorTuple.Item1, coolitLedSettings);
                this.devicesMonitor.OnControllerData(coolitCommunicationData);
            }

            // Marked after every LED message is sent, even when the model reports zero LED
            // sensors.
            this.AddHandled(device);
        }

        protected override void HandleBarbudaData(DeviceCommunicationData data)
        {
            var device = data.DeviceInfo;
            // Marked before the type check, so devices of other types are never offered again for
            // this profile even though nothing is sent for them.
            this.AddHandled(device);
            var deviceType = DeviceTypeDetector.GetDeviceType(device);
            if (deviceType == DeviceType.COMMANDERPROREV2 || deviceType == DeviceType.DRAM)
            {
                // The helper receives device by ref and may reassign the local variable; the
                // handled set already holds the value recorded above.
                var initLedCommunicationData = ProDeviceCommunicationDataHelper.CreateInitLedCommunicationDataFromSettings(ref device, this.settingsSource);
                this.devicesMonitor.OnControllerData(initLedCommunicationData);
            }
        }

        protected override void HandleJotunData(DeviceCommunicationData data)
        {
            var device = data.DeviceInfo;
            // Marked first, so only FAN_RGB_4_PIN devices get a message, yet every device that
            // reaches this handler is skipped afterwards.
            this.AddHandled(device);
            var deviceType = DeviceTypeDetector.GetDeviceType(device);
            if (deviceType == DeviceType.FAN_RGB_4_PIN)
            {
                var initLedCommunicationData = ProDeviceCommunicationDataHelper.CreateInitJotunLedCommunicationDataFromSettings(ref device, this.settingsSource);
                this.devicesMonitor.OnControllerData(initLedCommunicationData);
            }
        }

        protected override void HandleCrystalData(DeviceCommunicationData data)
        {
            var device = data.DeviceInfo;
            // Same pattern as the other handlers here: every device is marked, and only CRYSTALRE
            // devices are sent LED settings.
            this.AddHandled(device);
            var deviceType = DeviceTypeDetector.GetDeviceType(device);
            if (deviceType == DeviceType.CRYSTALRE)
            {
                var initLedCommunicationData = ProDeviceCommunicationDataHelper.CreateInitCrystalLedCommunicationDataFromSettings(ref device, this.settingsSource);
                this.devicesMonitor.OnControllerData(initLedCommunicationData);
            }
        }

        protected override void HandleRevenantData(DeviceCommunicationData data)
        {
            var device = data.DeviceInfo;
            // Only CHRONORGS_ORIGINAL devices get a message, while every device reaching this hook
            // is marked handled.
            this.AddHandled(device);
            var deviceType = DeviceTypeDetector.GetDeviceType(device);
            if (deviceType == DeviceType.CHRONORGS_ORIGINAL)
            {
                var initLedCommunicationData = ProDeviceCommunicationDataHelper.CreateInitRevenantLedCommunicationDataFromSettings(ref device, this.settingsSource);
                this.devicesMonitor.OnControllerData(initLedCommunicationData);
            }
        }
        
        protected override void HandleAntiguaData(DeviceCommunicationData data)
        {
            var device = data.DeviceInfo;
            // This handler has no type filter, so every device routed here gets the same LED init
            // message used by HandleBarbudaData.
            this.AddHandled(device);
            var initLedCommunicationData = ProDeviceCommunicationDataHelper.CreateInitLedCommunicationDataFromSettings(ref device, this.settingsSource);
            this.devicesMonitor.OnControllerData(initLedCommunicationData);
        }
        
        protected override void HandleSpecOmegaData(DeviceCommunicationData data)
        {
            var device = data.DeviceInfo;
            // Same flow as HandleAntiguaData: mark the device, then send the shared LED init
            // message.
            this.AddHandled(device);
            var initLedCommunicationData = ProDeviceCommunicationDataHelper.CreateInitLedCommunicationDataFromSettings(ref device, this.settingsSource);
            this.devicesMonitor.OnControllerData(initLedCommunicationData);
        }
        
        protected override void HandleSnarkData(DeviceCommunicationData data)
        {
            var device = data.DeviceInfo;
            // Same flow as HandleAntiguaData, marking the device before the message is sent.
            this.AddHandled(device);
            var initLedCommunicationData = ProDeviceCommunicationDataHelper.CreateInitLedCommunicationDataFromSettings(ref device, this.settingsSource);
            this.devicesMonitor.OnControllerData(initLedCommunicationData);
        }

        /// <summary>
        /// Handle dram led communication data
        /// We process all dram modules in a single step since only one data will be sent and it will be saved
        /// in all of them. Storing each id instead of each indexes.
        /// </summary>
        /// <param name="data">Communication Data</param>
        protected override void HandleDramLedData(DeviceCommunicationData data)
        {
            // The device is never passed to AddHandled here; repeat handling is prevented per
            // module through handledDramLedSensors.
            var device = data.DeviceInfo;

            // Settings are given depending on the index, not id, I prefer saving the id instead
            var sensor = new SensorInstance(device, $"DIMM #{device.Index + 1}");

            // Some sensors have already been handled, let's check
            if (this.handledDramLedSensors.Contains(sensor))
            {
                // A module covered by an earlier sync message from another module is skipped
                // without reading settings.
                return;
            }

            // The LED type in the path token chooses the handler; any other type sends nothing and
            // marks nothing, so the data is seen again on the next Visit.
            var ledType = DramPathTokenParser.Instance.GetEnumValue<DramLedType>(data.DevicePathToken);

            if (ledType == DramLedType.RGB)
            {
                this.HandleDramLedRgbData(sensor, data);
                return;
            }

            if (ledType == DramLedType.SINGLE)
            {
                this.HandleDramLedSingleData(sensor, data);
                return;
            }

            if (ledType == DramLedType.RGB_PRO)
            {
                // RGB Pro modules are not sent here; they are queued and sent together when the
                // timer fires.
                this.HandleDramLedRgbProData(sensor, data);
            }
        }
        #endregion
        #region Helpers
        private IEnumerable<Tuple<CoolitSensorAddress, SensorInstance>> CreateInstances(CoolitSensorType type, DeviceInstance deviceInstance)
        {
            // The model derived from the Pid sets how many sensors of the type exist and how each
            // one is named.
            var model = CoolitUtils.GetModelFromPid(deviceInstance.DeviceTypeInfo.Pid);
            var count = CoolitUtils.GetMaxSensorsCount(model, type);

            for (int i = 0; i < count; ++i)
            {
                // Each yielded pair ties hardware address i to its named settings sensor. Example:
                // a count of 2 yields addresses 0 and 1 with the model-specific names for those
                // addresses.
                yield return new Tuple<CoolitSensorAddress, SensorInstance>((CoolitSensorAddress)i, new SensorInstance(deviceInstance, CoolitUtils.GetCoolitSensorName(type, (CoolitSensorAddress)i, model)));
            }
        }

        private PSUOCPSettings ReadPSUOCPSettings(DeviceInstance device, int index, string model = null)
        {
            // The model is null for HX callers and the model string for Zalvivo callers, so the
            // two families read differently keyed pages.
            var source = new PSUOCPPageInstance(device, model, index);

            return this.settingsSource.GetOCPSettings(source);
        }

        private ConfigurableFanSetting ReadConfigurableFanSettings(DeviceInstance device, string originalName, FanPumpType fanPumpType = default(FanPumpType))
        {
            SensorInstance source = new SensorInstance(device, originalName);
            var settings = this.settingsSource.GetFanSettings(source);

            // Missing settings are replaced with a new object built from the current profile's
            // settings and the given fan/pump type; this object is not written back to the source.
            return settings ?? new ConfigurableFanSetting(source, this.settingsSource.GetProfileSetting(this.settingsSource.CurrentProfile), fanPumpType);
        }

        private void HandleDramLedRgbData(SensorInstance sensor, DeviceCommunicationData data)
        {
            var device = data.DeviceInfo;

            var ledSettings = this.settingsSource.GetDramLedRgbSyncSetSettings(sensor);
            // One message carries the synced settings for all modules.
            var ledCommunicationData = DramCommunicationDataHelper.CreateLedCommunicationDataFromSettings(ledSettings, data.DeviceInfo, DramLedType.RGB);
            this.devicesMonitor.OnControllerData(ledCommunicationData);

            // Collect updated sensor indexes
            for (int i = 28; i < ledCommunicationData.Data.Length; ++i)
            {
                this.handledDramLedSensors.Add(new SensorInstance(device, $"DIMM #{ledCommunicationData.Data[i] + 1}"));
            }
        }

        private void HandleDramLedSingleData(SensorInstance sensor, DeviceCommunicationData data)
        {
            var device = data.DeviceInfo;

            // Same scheme as the RGB handler, with a different settings source and a different
            // payload offset.
            var ledSettings = this.settingsSource.GetDramLedSyncSetSettings(sensor);
            var ledCommunicationData = DramCommunicationDataHelper.CreateLedCommunicationDataFromSettings(ledSettings, data.DeviceInfo, DramLedType.SINGLE);
            this.devicesMonitor.OnControllerData(ledCommunicationData);

            // Collect updated sensor indexes
            for (int i = 7; i < ledCommunicationData.Data.Length; ++i)
            {
                this.handledDramLedSensors.Add(new SensorInstance(device, $"DIMM #{ledCommunicationData.Data[i] + 1}"));
            }
        }

        private void HandleDramLedRgbProData(SensorInstance sensor, DeviceCommunicationData data)
        {
            // The module is marked at once, before anything is sent, so later Visits do not queue
            // it again while the timer is pending.
            this.handledDramLedSensors.Add(sensor);
            //Defer handling until processing is complete
            if(!this.handledDramRgbProLedSensors.Contains(sensor))
            {
                lock(handlingListLock)
                {
                    this.handledDramRgbProLedSensors.Add(sensor);
                }
                this.SetupHandingTimer();
            }
        }

        private bool HandlingTimerIsEnabled
        {
            get
            {
                // False both before any timer exists and after a timer has fired, because
                // AutoReset is false.
                return this.handlingTimer != null && this.handlingTimer.Enabled;
            }
        }

        private void SetupHandingTimer()
        {
            // While a countdown is running, disabling and then re-enabling it restarts the 1000 ms
            // wait. Example: modules arriving 200 ms apart push the send to one second after the
            // last one.
            if (this.HandlingTimerIsEnabled)
            {
                this.handlingTimer.Enabled = false;
            }
            else
            {
                // A fresh timer is made when none is running. The previous one, if any, was
                // unsubscribed in ReleaseHandingTimer, so ticks are not handled twice.
                this.handlingTimer = new System.Timers.Timer();
                this.handlingTimer.Interval = 1000;
                // Fires once per countdown; the tick handler never re-arms it.
                this.handlingTimer.AutoReset = false;
                this.handlingTimer.Elapsed += this.OnHandingTimerTick;
            }
            this.handlingTimer.Enabled = true;
        }

        private void ReleaseHandingTimer(System.Timers.Timer timer)
        {
            if (timer != null)
            {
                // Stops the timer and detaches the handler. Assigning null changes only the
                // parameter; the handlingTimer field still refers to the stopped timer, and that
                // timer reads as not enabled.
                timer.Enabled = false;
                timer.Elapsed -= this.OnHandingTimerTick;
                timer = null;
            }
        }

        private void OnHandingTimerTick(object sender, ElapsedEventArgs e)
        {
            // The timer is detached before handling, so the next SetupHandingTimer call creates a
            // fresh one. The pending list is cleared after the send, so modules arriving later
            // are queued again.
            this.ReleaseHandingTimer(sender as System.Timers.Timer);
            lock (handlingListLock)
            {
                // Sending and clearing happen under the same lock, so a sensor added concurrently
                // waits and is not cleared unsent.
                this.HandleDramRgbProSettings(this.handledDramRgbProLedSensors);
                this.handledDramRgbProLedSensors.Clear();
            }
        }

        private void HandleDramRgbProSettings(List<SensorInstance> sensors)
        {
            // An empty list sends nothing; this happens if a tick finds that the list was already
            // drained.
            if (sensors == null || sensors.Count == 0)
            {
                return;
            }

            // The first queued sensor supplies the parent device and the defaults for every group,
            // so all groups in this message belong to that device.
            SensorInstance modelSensor = sensors[0];
            var stripSensorName = ProDeviceUtils.GetSensorName(ProDeviceSensorType.LEDSTRIP, ProDeviceFanIndexType.FAN0, ProDeviceTempIndexType.TEMP0, ProDeviceVoltageIndexType.UNKNOWN, ProDeviceLedStripIndexType.LEDSTRIP0, 0);
            var stripSensor = new SensorInstance(modelSensor.ParentDevice, stripSensorName);
            // Strip settings are stored under the fixed LEDSTRIP0 sensor name and fall back to
            // defaults built from the model sensor.
            var stripSettings = this.settingsSource.GetLedStripGeneralSettings(stripSensor) ?? LedStripGeneralSettings.CreateDefault(modelSensor, 0);
            var stripExtraSettings = this.settingsSource.GetDramRgbProLedStripExtraSettings(stripSensor) ?? DramRgbProLedStripExtraSettings.CreateDefaultExtraSettings(modelSensor);

            var ledGroupIdentifiers = new List<string>();
            var ledGroups = new List<LedStripGroup>();

            // One LED group is built per queued sensor, in queue order; only the count and order
            // of the sensors matter here, not their names.
            for (int i = 0; i < sensors.Count; i++)
            {
                // Stored identifiers are reused by position. Example: one stored identifier and
                // three sensors give the stored one, then ticks+1 and ticks+2.
                if (i < stripSettings.StripGroupIdentifiers.Count)
                {
                    //Use existing identifier in settings
                    ledGroupIdentifiers.Add(stripSettings.StripGroupIdentifiers[i]);
                }
                else
                {
                    //Build a new unique identifier using current datetime in ticks and the current index
                    ledGroupIdentifiers.Add((DateTime.Now.Ticks + i).ToString());
                }

                // Group sensor names are the strip name with suffixes -1, -2 and so on, and the
                // identifier makes the settings lookup distinct per group.
                var sensorName = $"{stripSensorName}-{i+1}";
                var groupSensor = new SensorInstance(modelSensor.ParentDevice, sensorName, ledGroupIdentifiers[i]);
                // A group with no stored settings gets new LedStripGroupSettings keyed by its
                // sensor; this object is not saved back to the source.
                var groupSettings = this.settingsSource.GetLedStripGroupSettings(groupSensor) ?? new LedStripGroupSettings(groupSensor);

                ledGroups.Add(groupSettings.StripGroup);
            }
            
            // One RGB_PRO LED control message carries the strip settings, the extra settings and
            // every group together.
            var rgbProInitCommunicationData = new DeviceCommunicationData(
                modelSensor.ParentDevice,
                DramPathTokenParser.Instance.CreateToken(DramControllerType.LedControl, DramLedType.RGB_PRO),
                DramRgbProCommunicationDataHelper.CreateCommunicationData(stripSettings, stripExtraSettings, ledGroups));

            // Runs on the timer's thread rather than the Visit thread, while handlingListLock is
            // still held.
            this.devicesMonitor.OnControllerData(rgbProInitCommunicationData);
        }
        #endregion
    }
}
