/*
 * Pushes default controller data once per supported cooler when it is first seen in a Visit. Visit
 * skips devices already recorded in handledDevices. The Coolit and Galaxy cooler types get default
 * LED data plus fan and pump data built from the stored profile, each sent through
 * devicesMonitor.OnControllerData. The RemoveInitialSettings overloads remove devices from the
 * record so their defaults are sent again on the next Visit.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Service.Common.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyvaVan.Service.Common.Services
{
    public class InitialDevicesSettingsMonitorFake : IInitialDevicesSettingsMonitor, ISensorVisitor
    {
        private readonly IReadableSettings settingsSource;
        private readonly IDevicesMonitor devicesMonitor;

        /// <summary>
        /// Devices whose initial data has already been sent. The HashSet makes repeated Visits skip
        /// them.
        /// </summary>
        private readonly HashSet<DeviceInstance> handledDevices = new HashSet<DeviceInstance>();

        public InitialDevicesSettingsMonitorFake(IReadableSettings settings, IDevicesMonitor monitor)
        {
            settingsSource = settings;
            devicesMonitor = monitor;
        }

        public IReadableSettings Settings
        {
            get { return settingsSource; }
        }

        /// <summary>
        /// Removes every handled device whose type PID is in the list, so a later Visit sends its
        /// defaults again.
        /// </summary>
        public void RemoveInitialSettings(List<string> pids)
        {
            handledDevices.RemoveWhere(p => pids.Contains(p.DeviceTypeInfo.Pid));
        }

        public void Visit(DeviceCommunicationData[] communicationData)
        {
            foreach (var device in communicationData)
            {
                if (!handledDevices.Contains(device.DeviceInfo))
                {
                    DoHandleDeviceData(device);
                }
            }
        }

        /// <summary>
        /// Only the two cooler types are handled. Other devices are never recorded, so they are
        /// checked again on every Visit.
        /// </summary>
        protected void DoHandleDeviceData(DeviceCommunicationData communicationData)
        {
            DeviceType deviceType = DeviceTypeDetector.GetDeviceType(communicationData.DeviceInfo);
            switch (deviceType)
            {
                case DeviceType.CoolitDevice:
                case DeviceType.GalaxyCoolerDevice:
                    HandleAsetekData(communicationData);
                    break;
            }
        }

        /// <summary>
        /// Sends three updates in order: default LED, fan, then pump. The device is marked handled
        /// only after all three are sent, so if one fails, the device is retried on the next Visit.
        /// </summary>
        protected void HandleAsetekData(DeviceCommunicationData data)
        {
            var instance = data.DeviceInfo;
            var settings = LiquidCoolerSettings.CreateDefault(new SensorInstance(instance, "LED"));
            var initialData = AsetekCommunicationDataHelper.CreateInitialCommunicationDataFromSettings(settings);
            devicesMonitor.OnControllerData(initialData);

            var fanSettings = ReadConfigurableFanSettings(instance, "Fan", FanPumpType.FanType);
            var fanCommunicationData = AsetekCommunicationDataHelper.CreateFanCommunicationDataFromSettings(fanSettings);
            devicesMonitor.OnControllerData(fanCommunicationData);

            var pumpSettings = ReadConfigurableFanSettings(instance, "Pump", FanPumpType.PumpType);
            var pumpCommunicationData = AsetekCommunicationDataHelper.CreatePumpCommunicationDataFromSettings(pumpSettings);
            devicesMonitor.OnControllerData(pumpCommunicationData);

            handledDevices.Add(instance);
        }

        /// <summary>
        /// Uses the general profile setting for the named fan or pump sensor, with the given fan or
        /// pump type.
        /// </summary>
        private ConfigurableFanSetting ReadConfigurableFanSettings(DeviceInstance device, string originalName, FanPumpType fanPumpType = FanPumpType.Unset)
        {
            var sensor = new SensorInstance(device, originalName);
            return new ConfigurableFanSetting(sensor, settingsSource.GetProfileSetting(string.Empty), fanPumpType);
        }

        /// <summary>
        /// Clears a single device so its defaults are sent again on the next Visit.
        /// </summary>
        public void RemoveInitialSettings(DeviceInstance deviceInstance)
        {
            handledDevices.Remove(deviceInstance);
        }
    }
}
