/*
 * DRAM RGB PRO variant of the two-strip LED view model. The first class builds both strip view
 * models through the sensor factory. It also tracks an IsSendingDirty flag, set by profile changes
 * and Led1 edits, and allows Save and Expand only when Led1 has groups. The second class replaces
 * the byte send: it publishes itself on OnSendControlData once per pending change, leaving the
 * transfer to subscribers. Its AddNewGroup refreshes the expand state, the selection and the
 * effects controller.
 */
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Dram;
using CyvaVan.Common.Shared.DataSerialization.ProDevices;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using CyvaVan.Common.DevicesDefinitions.ProDevices;
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using CyvaVan.Common.DevicesDefinitions.Common;
using System;
using System.Reactive.Subjects;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Common.DevicesDefinitions.Dram;
using System.Collections.Generic;
using System.Linq;
using CyvaVan.Core.ViewModels.ModalDialog;
using CyvaVan.Core.ViewModels.BarbudaAntigua;
using System.Windows;
using System.Reactive.Linq;
using CyvaVan.Common.LedEffects.ProDevices;
using Ninject.Activation;

namespace CyvaVan.Core.ViewModels.ProDevices.DramRgbPro
{
    public class DramRgbProLedDeviceViewModelBase : BarbudaAntiguaLedDeviceViewModelBase
    {
        private readonly IDisposable subscription;
        public DramRgbProLedDeviceViewModelBase(DeviceInstance instance, IAppCommonServices appCommonServices, SensorViewModelFactory factory) : base(instance, appCommonServices, factory)
        {
            Title = "DramRgbPro.Title";
            DeviceNameForSensorPrefix = "VENGEANCE RGB PRO";

            // The raw data stream, filtered to this device, is routed to ProcessData.
            subscription = appCommonServices.DataService.Data.Where(IsThisDeviceData).Subscribe(ProcessData);

            // Both strips share the same sensor ID fields except LedIndex, which is Index0 here
            // and Index1 for Led2. The factory results are cast to the DRAM strip type.
            Led1 = (DramRgbProLedStripSensorViewModel)factory.CreateProDeviceSensorViewModel(this, new ProDeviceSensorID(
                ProDeviceSensorType.Led,
                ProDeviceFanIndexType.Index0,
                ProDeviceTempIndexType.Index0,
                ProDeviceVoltageIndexType.Index2)
            {
                LedIndex = ProDeviceLedStripIndexType.Index0,
            });

            Led2 = (DramRgbProLedStripSensorViewModel)factory.CreateProDeviceSensorViewModel(this, new ProDeviceSensorID(
                ProDeviceSensorType.Led,
                ProDeviceFanIndexType.Index0,
                ProDeviceTempIndexType.Index0,
                ProDeviceVoltageIndexType.Index2)
            {
                LedIndex = ProDeviceLedStripIndexType.Index1,
            });

            // Only Led1's edits feed the dirty flags; this binds to the handler declared in this
            // class, which also marks a send as pending.
            Led1.IsDirtyChanged += OnIsDirtyChanged;

            SelectFirstItem(Led1, false);

            // The controller is forced on when any strip plays in Hardware mode; otherwise it
            // starts only while dirty.
            StartEffectController(PlaybackModes.Any(m => m == ProDevicePlaybackMode.Hardware));
        }

        /// <summary>
        /// Only Led1 counts, so Cancel's all-Software check and the Hardware start check look at
        /// Led1 alone.
        /// </summary>
        public override IEnumerable<ProDevicePlaybackMode> PlaybackModes => new List<ProDevicePlaybackMode> { Led1.PlaybackMode };

        /// <summary>
        /// Marks that control data must be published on the next send. The derived
        /// SendControlSettings clears it after publishing.
        /// </summary>
        protected bool IsSendingDirty { get; set; }

        public override void OnProfileChange(string s)
        {
            // Set before the base resend so the derived SendControlSettings actually publishes.
            IsSendingDirty = true;
            base.OnProfileChange(s);
        }

        public override void ProcessData(DeviceCommunicationData data)
        {
            var dramType = DramPathTokenParser.Instance.GetEnumValue<DramSensorType>(data.DevicePathToken);

            switch (dramType)
            {
                case DramSensorType.Output0:
                case DramSensorType.Output1:
                case DramSensorType.Output2:
                case DramSensorType.Output3:
                    break;
            }
        }

        protected override bool CanSave()
        {
            return CanExpand();
        }

        /// <summary>
        /// Expanding requires at least one group on Led1. AddNewGroup re-raises ExpandCommand's
        /// CanExecute for this reason.
        /// </summary>
        protected override bool CanExpand()
        {
            return Led1.LedStripGroups.Count > 0;
        }

        protected void OnIsDirtyChanged(object sender, bool value)
        {
            IsDirty |= value;
            IsSendingDirty |= value;
        }

        protected override DeviceCommunicationData PrepareCommunicationData(byte[] data)
        {
            // Wraps the data with this instance and an RGB-protocol controller token.
            return new DeviceCommunicationData(InstanceKey, ProDevicePathTokenParser.Instance.CreateToken(ProDeviceControllerType.ControllerProtocolRGB), data);
        }

        private void UpdateLedColor(DeviceCommunicationData data)
        {
            var lsType = ProDevicePathTokenParser.Instance.GetEnumValue<ProDeviceLedStripIndexType>(data.DevicePathToken);
            var groupIndex = (int)ProDevicePathTokenParser.Instance.GetEnumValue<ProDeviceLedGroupIndexType>(data.DevicePathToken);

            var viewModel = lsType == ProDeviceLedStripIndexType.Index0 ? Led1 : Led2;
            if (viewModel != null && viewModel.LedStripGroups.Count > groupIndex)
            {
                var group = viewModel.LedStripGroups[groupIndex];

                if(group.LedStripGroupMode == LedStripGroupMode.Temperature)
                {
                    group.TempControllableColor = new RgbColor(data.Data);
                }
            }
        }

        protected override void ShowProtocolCompatibilityWarning()
        {
        }
    }

    public class DramRgbProLedDeviceViewModel : DramRgbProLedDeviceViewModelBase
    {
        /// <summary>
        /// Emits this view model each time a pending send is published.
        /// </summary>
        private Subject<DramRgbProLedDeviceViewModel> sendControlDataSubject = new Subject<DramRgbProLedDeviceViewModel>();

        public DramRgbProLedDeviceViewModel(DeviceInstance instance, IAppCommonServices appCommonServices, SensorViewModelFactory sensorFactory) : base(instance, appCommonServices, sensorFactory)
        {
            Title = "Dram.Title";
        }

        public IObservable<DramRgbProLedDeviceViewModel> OnSendControlData => sendControlDataSubject;

        /// <summary>
        /// Builds the DeviceInstance from fixed type identifiers and the given serial.
        /// </summary>
        public DramRgbProLedDeviceViewModel(string serial, IAppCommonServices appCommonServices, SensorViewModelFactory sensorFactory) : this(new DeviceInstance(new DeviceDistinguishInfo("dramled", "1b1c"), serial), appCommonServices, sensorFactory) { }

        protected override void SendControlSettings()
        {
            // Publishes only when a send is pending and then clears the flag, so a Save with no
            // profile change or Led1 edit emits nothing.
            if (IsSendingDirty)
            {
                sendControlDataSubject.OnNext(this);
                IsSendingDirty = false;
            }

            // As in the base, a turn-off timer is armed while edits are unsaved.
            if (IsDirty)
                effectsController.SetupTurnOffTimer();
        }

        protected override DeviceCommunicationData PrepareCommunicationData(byte[] data)
        {
            return new DeviceCommunicationData(InstanceKey, DramPathTokenParser.Instance.CreateToken(DramControllerType.ControllerProtocols, DramLedType.RGBStrip1), data);
        }

        public void AddNewGroup()
        {
            ((DramRgbProLedStripSensorViewModel)Led1).AddNewGroup();
            // Expanding waits for the first group.
            ExpandCommand.RaiseCanExecuteChanged();

            // A count of one means the group just added is the only one, so it becomes the
            // selection.
            if (Led1.DialogLedStripGroups.Count == 1)
            {
                SelectFirstItem(Led1, false);
            }

            // Same start rule as the constructor: forced if Led1 plays in Hardware mode, otherwise
            // only while dirty.
            StartEffectController(PlaybackModes.Any(m => m == ProDevicePlaybackMode.Hardware));
        }

        /// <summary>
        /// Unlike the base, this override does not check the protocol, so mimic frames reach the
        /// strips whenever animation is enabled.
        /// </summary>
        public override void OnMimicLedFrame(ProDeviceColorEffectFrame frame)
        {
            if (Services.AppSettings.ClinkSettings.EnableMimicAnimation)
            {
                ParseMimicColors(Led1, frame.FirstChannel);
                ParseMimicColors(Led2, frame.SecondChannel);
            }
        }
    }
}
