/*
 * Base for two-channel lighting devices on the Pro protocol. The constructor builds both strips
 * through the overridable CreateStrip, hooks their dirty-state changes, subscribes to this
 * device's packets and selects the first strip. ProcessData takes firmware version and protocol
 * packets, and each version report is also pushed to OnSetVersion. Outgoing lighting data is
 * wrapped with the Pro lighting token, which derived classes may swap. StartFirmwareUpdate sends
 * an empty start-update command.
 */
using System;
using System.Reactive.Subjects;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.ProDevices;
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.ProDevices;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.BarbudaAntigua
{
    /// <summary>
    /// A lighting device on the Pro protocol with two channels. It reports its firmware and
    /// protocol, takes both channels in one command and restarts into its bootloader for new
    /// firmware.
    /// </summary>
    public abstract class ProDeviceLedDeviceViewModelBase : BarbudaAntiguaLedDeviceViewModelBase, IContainsFirmwareVersion
    {
        /// <summary>
        /// Each reported version is pushed here, even a repeat. The property, by contrast, notifies
        /// only when its value changes.
        /// </summary>
        private readonly Subject<string> onSetVersion = new Subject<string>();
        private string firmwareVersion;
        private string firmwareVersionAvailable = string.Empty;

        protected ProDeviceLedDeviceViewModelBase(DeviceInstance instance, IAppCommonServices appCommonServices, SensorViewModelFactory factory)
            : base(instance, appCommonServices, factory)
        {
            // CreateStrip is virtual and runs during construction. An override therefore runs
            // before the derived constructor body and may use only what the base constructors have
            // already set.
            this.Led1 = this.CreateStrip(factory, ProDeviceLedStripIndexType.Index0);
            this.Led2 = this.CreateStrip(factory, ProDeviceLedStripIndexType.Index1);
            // Both strips report to the same base handler, so a pending change on either one
            // reaches the device.
            this.Led1.IsDirtyChanged += this.OnIsDirtyChanged;
            this.Led2.IsDirtyChanged += this.OnIsDirtyChanged;
            appCommonServices.DataService.Data.Subscribe(data =>
            {
                if (this.IsThisDeviceData(data))
                {
                    this.ProcessData(data);
                }
            });
            // Runs last, once both strips exist, so Led1 is the selection the view starts with.
            this.SelectFirstItem(this.Led1, false);
        }

        public IObservable<string> OnSetVersion => this.onSetVersion;

        public string FirmwareVersion
        {
            get { return this.firmwareVersion; }
            private set { this.Set(ref this.firmwareVersion, value); }
        }

        public string FirmwareVersionAvailable
        {
            get { return this.firmwareVersionAvailable; }
            set { this.Set(ref this.firmwareVersionAvailable, value); }
        }

        public override void ProcessData(DeviceCommunicationData data)
        {
            // Only firmware version and protocol packets are handled. Any other packet is dropped,
            // with no fallback to a base handler.
            switch (ProDevicePathTokenParser.Instance.GetEnumValue<ProDeviceSensorType>(data.DevicePathToken))
            {
                case ProDeviceSensorType.FirmwareVersion:
                    this.FirmwareVersion = data.Data.ConvertStringFromBytes();
                    // Pushed after the property is set, so a subscriber that reads FirmwareVersion
                    // sees the new value.
                    this.onSetVersion.OnNext(this.FirmwareVersion);
                    break;
                case ProDeviceSensorType.Protocol:
                    // Only the first payload byte is read and cast straight to the protocol enum;
                    // any further bytes are ignored.
                    this.Protocol = (ProDeviceProtocol)data.Data[0];
                    break;
            }
        }

        public void StartFirmwareUpdate()
        {
            // The payload is empty, so the token alone asks for the update.
            this.CommonServices.DataService.SendControlData(new DeviceCommunicationData(this.InstanceKey, ProDevicePathTokenParser.Instance.CreateToken(ProDeviceControllerType.StartFirmwareUpdate), new byte[0]));
        }

        protected virtual LedStripSensorViewModelBase CreateStrip(SensorViewModelFactory factory, ProDeviceLedStripIndexType index)
        {
            // The factory's result is cast, so for a LedStrip sensor id it must return a strip
            // view model, or the cast throws.
            return (LedStripSensorViewModelBase)factory.CreateProDeviceSensorViewModel(this, new ProDeviceSensorID(ProDeviceSensorType.LedStrip) { LedIndex = index });
        }

        protected override DeviceCommunicationData PrepareCommunicationData(byte[] data)
        {
            // Every lighting request goes out under the Pro lighting token; the Barbuda lighting
            // class overrides this to use its own family's token.
            return new DeviceCommunicationData(this.InstanceKey, ProDevicePathTokenParser.Instance.CreateToken(ProDeviceControllerType.Led), data);
        }
    }
}
