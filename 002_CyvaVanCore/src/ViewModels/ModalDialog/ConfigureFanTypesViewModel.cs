/*
 * Lets the user set a detection type for each fan of one controller. The constructor makes one
 * FanTypeItem per ProDeviceFanSensorViewModel among the device's sensors, seeded from the saved
 * settings for that fan's instance key. Edits stay in the items until Apply runs Save, which
 * stores each fan's type and sends it to the controller.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using CyvaVan.Common.Shared.DataSerialization.ProDevices;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors.Fans;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace CyvaVan.Core.ViewModels.ModalDialog
{
    /// <summary>
    /// How each fan of a controller is connected: found out by the controller, or given.
    /// </summary>
    public class ConfigureFanTypesViewModel : ViewModelBase
    {
        private readonly DeviceViewModelBase device;
        private readonly IAppCommonServices services;

        public ConfigureFanTypesViewModel(DeviceWithCollectionViewModelBase device, IAppCommonServices services)
        {
            this.device = device;
            this.services = services;
            this.Fans = device.Sensors.OfType<ProDeviceFanSensorViewModel>()
                .Select(f => new FanTypeItem(f, services.AppSettings.GetProDeviceFanDetectionTypeSettings(f.InstanceKey).DetectionType)).ToList();
            this.Apply = new RelayCommand(this.Save);
        }

        public List<FanTypeItem> Fans { get; }

        public ICommand Apply { get; }

        /// <summary>
        /// Each fan's type is kept and sent to the controller: the fan's index, then the type.
        /// </summary>
        private void Save()
        {
            foreach (FanTypeItem item in this.Fans)
            {
                // Every fan is saved and sent, whether or not its type changed.
                this.services.AppSettings.SaveProDeviceFanDetectionTypeSettings(new ProDeviceFanDetectionTypeSettings(item.Fan.InstanceKey) { DetectionType = item.DetectionType });
                // The payload is two bytes, the fan index and then the type. For example, fan
                // index 2 with a type whose value is 1 sends {2, 1}; the index is cast to byte to
                // fill its slot.
                var index = (byte)BarbudaAntiguaCommunicationDataHelper.GetFanIndex(item.Fan.InstanceKey);
                // The message goes to the controller's instance key with the FanDetectionType
                // token, not to the fan's own key.
                this.services.DataService.SendControlData(new DeviceCommunicationData(this.device.InstanceKey, ProDevicePathTokenParser.Instance.CreateToken(ProDeviceControllerType.FanDetectionType), new[] { index, (byte)item.DetectionType }));
            }
        }

        /// <summary>
        /// One editable row; DetectionType raises change notification so the view follows it.
        /// </summary>
        public class FanTypeItem : ObservableObject
        {
            private ProDeviceFanDetectionType detectionType;

            public FanTypeItem(ProDeviceFanSensorViewModel fan, ProDeviceFanDetectionType detectionType)
            {
                this.Fan = fan;
                this.detectionType = detectionType;
            }

            public ProDeviceFanSensorViewModel Fan { get; }

            public ProDeviceFanDetectionType DetectionType
            {
                get { return this.detectionType; }
                set { this.Set(ref this.detectionType, value); }
            }
        }
    }
}
