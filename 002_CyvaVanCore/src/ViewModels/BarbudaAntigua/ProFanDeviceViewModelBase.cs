/*
 * Base for Pro protocol fan controllers. ProcessData fills the firmware and bootloader versions
 * and pushes each firmware version to OnSetVersion; every other packet goes on to the collection
 * base. StartFirmwareUpdate sends an empty start-update command, choosing Barbuda or Pro tokens by
 * IsBarbuda. The concrete controllers call SendFanSettings with a fan's settings and its
 * temperature group. It turns the temperature index into a Barbuda index and passes the built
 * packet to the data service.
 */
using System;
using System.Reactive.Subjects;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Barbuda;
using CyvaVan.Common.Shared.DataSerialization.ProDevices;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels.BarbudaAntigua
{
    /// <summary>
    /// A fan controller on the Pro protocol: its fans follow a temperature sensor on their curve,
    /// and it restarts into its bootloader for new firmware.
    /// </summary>
    public abstract class ProFanDeviceViewModelBase : DeviceWithCollectionViewModelBase, IContainsFirmwareVersion, IContainsBootloaderVersion
    {
        /// <summary>
        /// Each reported firmware version is pushed here, even a repeat, unlike the property's
        /// change notice.
        /// </summary>
        private readonly Subject<string> onSetVersion = new Subject<string>();
        private string firmwareVersion;
        private string bootloaderVersion;
        private string firmwareVersionAvailable = string.Empty;

        /// <summary>
        /// Builds no sensors itself; each concrete controller assigns SensorsCollection after this
        /// runs.
        /// </summary>
        protected ProFanDeviceViewModelBase(DeviceInstance instance, IAppCommonServices appCommonServices)
            : base(instance, appCommonServices)
        {
        }

        public IObservable<string> OnSetVersion => this.onSetVersion;

        public string FirmwareVersion
        {
            get { return this.firmwareVersion; }
            private set { this.Set(ref this.firmwareVersion, value); }
        }

        public string BootloaderVersion
        {
            get { return this.bootloaderVersion; }
            private set { this.Set(ref this.bootloaderVersion, value); }
        }

        public string FirmwareVersionAvailable
        {
            get { return this.firmwareVersionAvailable; }
            set { this.Set(ref this.firmwareVersionAvailable, value); }
        }

        public override void ProcessData(DeviceCommunicationData data)
        {
            switch (ProDevicePathTokenParser.Instance.GetEnumValue<ProDeviceSensorType>(data.DevicePathToken))
            {
                case ProDeviceSensorType.FirmwareVersion:
                    this.FirmwareVersion = data.Data.ConvertStringFromBytes();
                    this.onSetVersion.OnNext(this.FirmwareVersion);
                    break;
                case ProDeviceSensorType.BootloaderVersion:
                    this.BootloaderVersion = data.Data.ConvertStringFromBytes();
                    break;
                default:
                    // Sensor readings and anything else not about versions fall through to the
                    // base's handling.
                    base.ProcessData(data);
                    break;
            }
        }

        public void StartFirmwareUpdate()
        {
            // A Barbuda unit reads the request in its own family's tokens.
            var token = this.IsBarbuda ? BarbudaPathTokenParser.Instance.CreateToken(BarbudaControllerType.StartFirmwareUpdate) : ProDevicePathTokenParser.Instance.CreateToken(ProDeviceControllerType.StartFirmwareUpdate);
            // The payload is empty, so the chosen token alone asks for the update.
            this.CommonServices.DataService.SendControlData(new DeviceCommunicationData(this.InstanceKey, token, new byte[0]));
        }

        /// <summary>
        /// The curve modes follow the fan's temperature sensor: one of this device's, or else the
        /// external temperature the service passes on.
        /// </summary>
        protected void SendFanSettings(ConfigurableFanSetting settings, ProDeviceTempIndexType? tempIndex)
        {
            // A Pro index other than All is cast through byte to the Barbuda index with the same
            // number, so a value of 1 becomes Barbuda value 1. Null and All both pick External.
            // The two enums must therefore keep matching numbers.
            var index = tempIndex.HasValue && tempIndex != ProDeviceTempIndexType.All ? (BarbudaTempIndexType)(byte)tempIndex.Value : BarbudaTempIndexType.External;
            this.CommonServices.DataService.SendControlData(BarbudaAntiguaCommunicationDataHelper.CreateFanCommunicationDataFromSettings(settings, index));
        }
    }
}
