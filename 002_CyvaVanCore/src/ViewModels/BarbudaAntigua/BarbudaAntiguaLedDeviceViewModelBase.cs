/*
 * Shared view model for LED devices with two strips. It holds the Led1 and Led2 strip view models
 * and the group currently selected in the edit dialog, and it runs the Save, Cancel and Remove
 * commands against both strips. Saving joins the two strips' encoded bytes and passes them to the
 * derived class's PrepareCommunicationData before sending them through the data service. Two
 * sources feed colours to the strips for on-screen mimic animation: live LED frames from the data
 * service and frames from the effects controller. IsDirty, the mimic setting and the protocol
 * decide which source applies. Protocol checks compare this device with the other pooled devices
 * of this base type.
 */
using CyvaVan.Common.DevicesDefinitions;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.ProDevices;
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using CyvaVan.Common.LedEffects.ProDevices;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.ProDevices;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Interfaces;
using CyvaVan.Core.ViewModels.ModalDialog;
using CyvaVan.Core.ViewModels.ProDevices;
using CyvaVan.Core.ViewModels.ProDevices.DramRgbPro;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using GalaSoft.MvvmLight.Command;
using Ninject.Activation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace CyvaVan.Core.ViewModels.BarbudaAntigua
{
    public abstract class BarbudaAntiguaLedDeviceViewModelBase : ExpandableDeviceViewModelBase, IReactProfileChanging, ICancellable
    {
        private const string LedsKey = "Leds";

        /// <summary>
        /// Holds the same services instance that is passed to the base constructor, so derived
        /// classes can reach the data service, settings and dialogs.
        /// </summary>
        protected readonly IAppCommonServices Services;

        protected BarbudaAntiguaLedDeviceViewModelBase(DeviceInstance instance, IAppCommonServices appCommonServices, SensorViewModelFactory factory) : base(instance, appCommonServices)
        {
            Services = appCommonServices;
            SaveCommand = new RelayCommand(Save, CanSave);
            CancelCommand = new RelayCommand(Cancel, CanCancel);
            RemoveCommand = new RelayCommand(Remove, CanRemove);
            // The effects controller is given this view model and later calls back into
            // OnMimicLedFrame once it has been started.
            effectsController = new ProDevicesUILedEffectController(this, Services);
            // Only LED colour frames that pass IsThisDeviceData reach OnDeviceLedFrame.
            Services.DataService.LedColorReceived.Where(IsThisDeviceData).Subscribe(OnDeviceLedFrame);

            // Queued at application-idle priority, so it runs after the whole constructor chain
            // has returned and Led1 and Led2 set by derived constructors are available.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(CorrectObsoleteSettings));
        }

        /// <summary>
        /// Disposes the effects controller when the view model is finalized.
        /// </summary>
        ~BarbudaAntiguaLedDeviceViewModelBase()
        {
            effectsController.Dispose();
        }

        public ICommand SaveCommand { get; private set; }

        public RelayCommand CancelCommand { get; set; }

        public RelayCommand RemoveCommand { get; private set; }

        public ProDeviceProtocol Protocol
        {
            get { return protocol; }
            set { Set(ref protocol, value); }
        }

        public LedStripSensorViewModelBase Led1
        {
            get { return led1; }
            protected set { led1 = value; }
        }

        public LedStripSensorViewModelBase Led2
        {
            get { return led2; }
            protected set { led2 = value; }
        }

        /// <summary>
        /// Lists one mode per strip. Cancel stops effects only when every entry is Software, and
        /// derived single-strip devices override this list.
        /// </summary>
        public virtual IEnumerable<ProDevicePlaybackMode> PlaybackModes => new List<ProDevicePlaybackMode> { Led1.PlaybackMode, Led2.PlaybackMode };

        public LedStripGroupViewModel DialogMainPart
        {
            get
            {
                return dialogMainPart;
            }
            set
            {
                Set(ref dialogMainPart, value);
                // Whether Remove is allowed depends on the selected part, so the command is
                // re-evaluated on every selection change.
                RemoveCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsDirty
        {
            get { return isDirty; }
            // The code after Set runs on every assignment, even with an unchanged value. It
            // releases the turn-off timer and then either asks the controller to start (which only
            // happens while dirty) or stops it, depending on the mimic setting.
            set
            {
                Set(ref isDirty, value);
                effectsController.ReleaseTurnOffTimer();

                if (Services.AppSettings.ClinkSettings.EnableMimicAnimation)
                    StartEffectController();
                else
                    effectsController.Stop();
            }
        }

        protected override bool UseNumberInTitle
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// A profile change resends the current control settings of both strips.
        /// </summary>
        public virtual void OnProfileChange(string s)
        {
            SendControlSettings();
        }

        public void SelectItem(LedStripGroupViewModel part)
        {
            DialogMainPart = part;
        }

        /// <summary>
        /// Keeps the current dialog selection if either strip still contains it; otherwise it falls
        /// back to the first group of led1.
        /// </summary>
        public void SelectFirstOrExistItem(LedStripSensorViewModelBase led)
        {
            if (GetActualViewModel(DialogMainPart) == null)
            {
                SelectFirstItem(led1, false);
            }
        }

        /// <summary>
        /// Picks the first group of led and falls back to led1, then led2, skipping whichever strip
        /// was already tried; the selection is cleared if none has groups. Example: led is Led1
        /// with no groups and Led2 has two groups, so Led2's group 0 is selected.
        /// </summary>
        public virtual void SelectFirstItem(LedStripSensorViewModelBase led, bool selectChannel)
        {
            if (led != null && led.DialogLedStripGroups.Count > 0)
            {
                DialogMainPart = led.DialogLedStripGroups[0];
            }
            else if (led1 != null && led != led1 && led1.DialogLedStripGroups.Count > 0)
            {
                DialogMainPart = led1.DialogLedStripGroups[0];
            }
            else if (led2 != null && led != led2 && led2.DialogLedStripGroups.Count > 0)
            {
                DialogMainPart = led2.DialogLedStripGroups[0];
            }
            else
            {
                DialogMainPart = null;
            }
        }

        internal void UpdateLedState(LedStripSensorViewModelBase led)
        {
            led.UpdateValue();
        }

        protected override void ExpandParametrized(object value)
        {
            // When expanding with a group as the parameter, that group becomes the dialog
            // selection before the base expansion runs.
            if (value is LedStripGroupViewModel)
            {
                DialogMainPart = value as LedStripGroupViewModel;
            }

            base.ExpandParametrized(value);
        }

        /// <summary>
        /// Joins both strips' encoded data with Led1 first. For example, 10 bytes and 6 bytes give
        /// a 16-byte buffer in which Led2's bytes start at offset 10.
        /// </summary>
        protected virtual void SendControlSettings()
        {
            var cmdData1 = led1.CreateLedCommunicationData();
            var cmdData2 = led2.CreateLedCommunicationData();
            var commandData = new byte[cmdData1.Length + cmdData2.Length];

            Buffer.BlockCopy(cmdData1, 0, commandData, 0, cmdData1.Length);
            Buffer.BlockCopy(cmdData2, 0, commandData, cmdData1.Length, cmdData2.Length);

            // PrepareCommunicationData wraps the bytes with the derived device's instance key and
            // path token.
            Services.DataService.SendControlData(PrepareCommunicationData(commandData));

            // While unsaved edits exist, a turn-off timer is armed on the effects controller.
            if (IsDirty)
                effectsController.SetupTurnOffTimer();
        }

        protected abstract DeviceCommunicationData PrepareCommunicationData(byte[] data);

        /// <summary>
        /// Both strips are saved before sending. The send step is virtual so subclasses can replace
        /// it.
        /// </summary>
        private void Save()
        {
            led1.SaveWithNotification();
            led2.SaveWithNotification();

            SendControlSettings();
        }


        protected virtual bool CanSave()
        {
            return true;
        }

        /// <summary>
        /// Resets both strips' dialog data and re-validates the selection. It then clears IsDirty,
        /// which also runs the setter's timer and controller logic.
        /// </summary>
        private void Cancel()
        {
            led1.ResetDialogData();
            led2.ResetDialogData();

            SelectFirstOrExistItem(led1);

            IsDirty = false;

            // Effects are stopped outright only when every strip plays in Software mode.
            if (PlaybackModes.All(m => m == ProDevicePlaybackMode.Software))
                effectsController.Stop();
        }

        protected virtual bool CanCancel()
        {
            return true;
        }

        /// <summary>
        /// Removes the selected group from whichever strip owns it and marks the device dirty.
        /// Nothing happens when no strip owns it.
        /// </summary>
        private void Remove()
        {
            var model = GetActualViewModel(DialogMainPart);

            if (model != null)
            {
                model.Remove(DialogMainPart);
                IsDirty = true;
            }
        }

        protected virtual bool CanRemove()
        {
            // Remove is unavailable with no selection, or when the owning strip's dialog mode is
            // RadioMode.
            return DialogMainPart != null && (DialogMainPart.ParentViewModel.DialogLedStripMode != LedStripMode.RadioMode);
        }

        /// <summary>
        /// Finds the owning strip by membership in DialogLedStripGroups, checking Led1 before Led2.
        /// </summary>
        protected virtual LedStripSensorViewModelBase GetActualViewModel(LedStripGroupViewModel part)
        {
            if(part == null)
                return null;

            if (led1 != null && led1.DialogLedStripGroups.Contains(part))
                return led1;

            if (led2 != null && led2.DialogLedStripGroups.Contains(part))
                return led2;

            return null;
        }

        /// <summary>
        /// The incompatible list is sorted by Protocol, so the warning comes from the device with
        /// the lowest protocol value.
        /// </summary>
        public bool VerifyProtocolСompatibility()
        {
            var devicesWithIncompatibleProtocols = GetIncompatibleDevices();

            if (devicesWithIncompatibleProtocols.Count > 0)
            {
                devicesWithIncompatibleProtocols[0].ShowProtocolCompatibilityWarning();
                return false;
            }

            return true;
        }

        /// <summary>
        /// The path token picks the strip: Index0 maps to Led1 and any other value maps to Led2.
        /// </summary>
        internal virtual void ParseDirectColors(DeviceCommunicationData data)
        {
            var lsType = ProDevicePathTokenParser.Instance.GetEnumValue<ProDeviceLedStripIndexType>(data.DevicePathToken);
            var viewModel = lsType == ProDeviceLedStripIndexType.Index0 ? Led1 : Led2;

            // Colours are decoded only in Software playback and only from non-empty data.
            if (viewModel.PlaybackMode == ProDevicePlaybackMode.Software && data.Data != null && data.Data.Length > 0)
            {
                // Bytes are read as consecutive RGB triples. Ten bytes yield three colours and the
                // tenth byte is dropped.
                var colors = new RgbColor[data.Data.Length / 3];
                int iLed = 0;
                for (int i = 0; i < colors.Length; i++)
                {
                    colors[i] = new RgbColor(data.Data[iLed++], data.Data[iLed++], data.Data[iLed++]);
                }

                viewModel.ParseDirectColors(colors);
            }
        }

        /// <summary>
        /// Collects pooled devices of this base type, excluding the DRAM view model, whose protocol
        /// is incompatible with this one. It returns an empty list if the services, the pool or its
        /// device list is null.
        /// </summary>
        protected List<BarbudaAntiguaLedDeviceViewModelBase> GetIncompatibleDevices()
        {
            var devicesWithIncompatibleProtocols = new List<BarbudaAntiguaLedDeviceViewModelBase>();

            if (Services != null && Services.DevicesPool != null && Services.DevicesPool.Devices != null)
            {
                var lightDevices = Services.DevicesPool.Devices.Where(d => d is BarbudaAntiguaLedDeviceViewModelBase && (!(d is DramRgbProLedDeviceViewModel))).Cast<BarbudaAntiguaLedDeviceViewModelBase>();

                foreach (var device in lightDevices)
                {
                    if (!IsProtocolCompatible(this, device))
                    {
                        devicesWithIncompatibleProtocols.Add(device);
                    }
                }

                // This device is compatible with itself, so it never lands in the list by the
                // loop. Appending it here means a non-empty result holds it plus at least one
                // other device.
                if (devicesWithIncompatibleProtocols.Count > 0)
                {
                    devicesWithIncompatibleProtocols.Add(this);
                }
            }

            return devicesWithIncompatibleProtocols.OrderBy(o => o.Protocol).ToList();
        }

        /// <summary>
        /// Two devices are compatible if their protocols are equal. An Antigua/Barbuda pair, in
        /// either order, is also compatible when the Antigua side is PWM and the Barbuda side is
        /// RGB12V. A null argument gives false.
        /// </summary>
        public static bool IsProtocolCompatible(BarbudaAntiguaLedDeviceViewModelBase source, BarbudaAntiguaLedDeviceViewModelBase target)
        {
            if (source != null && target != null)
            {
                var isCompatibleProtocol = source.Protocol == target.Protocol;

                if (AntiguaFamilyDefinition.IsMember(source.InstanceKey.DeviceTypeInfo) && BarbudaFamilyDefinition.IsMember(target.InstanceKey.DeviceTypeInfo))
                {
                    isCompatibleProtocol |= IsProtocolMappingB04A03(source, target);
                }
                else if (BarbudaFamilyDefinition.IsMember(source.InstanceKey.DeviceTypeInfo) && AntiguaFamilyDefinition.IsMember(target.InstanceKey.DeviceTypeInfo))
                {
                    isCompatibleProtocol |= IsProtocolMappingB04A03(target, source);
                }

                return isCompatibleProtocol;
            }

            return false;
        }

        protected static bool IsProtocolMappingB04A03(BarbudaAntiguaLedDeviceViewModelBase antigua, BarbudaAntiguaLedDeviceViewModelBase barbuda)
        {
            return antigua.Protocol == ProDeviceProtocol.PWM && barbuda.Protocol == ProDeviceProtocol.RGB12V;
        }

        /// <summary>
        /// The default does nothing; subclasses can show their own warning.
        /// </summary>
        protected virtual void ShowProtocolCompatibilityWarning() { }

        /// <summary>
        /// Builds the message view model on a thread-pool task and shows it through the UI
        /// dispatcher, so the caller returns before the dialog opens.
        /// </summary>
        protected void ShowDialog(string message, string title)
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                var vm = new InfoMessageBoxViewModel(message, title);
                Application.Current.Dispatcher.Invoke(() => Services.DialogService.ShowDialog(InfoMessageBoxViewModel.DialogKey, vm));
            });
        }

        private void CorrectObsoleteSettings()
        {
            // The non-short-circuit | runs the correction on both strips even when Led1 already
            // reported a change. If either changed, Save sends the settings, and Cancel then
            // reloads the dialog data and clears IsDirty.
            if (Led1 != null && Led2 != null && (Led1.CorrectObsoleteSettings() | Led2.CorrectObsoleteSettings()))
            {
                Save();
                Cancel();
            }
        }

        /// <summary>
        /// This handler can only raise the dirty flag, never clear it.
        /// </summary>
        protected void OnIsDirtyChanged(object sender, bool value)
        {
            IsDirty |= value;
        }

        private void OnDeviceLedFrame(DeviceCommunicationData data)
        {
            // Live device frames are shown only when there are no unsaved edits, mimic animation
            // is enabled, and the protocol is PWM or later in the enum order.
            if (!IsDirty && Services.AppSettings.ClinkSettings.EnableMimicAnimation && Protocol >= ProDeviceProtocol.PWM)
            {
                ParseDirectColors(data);
            }
        }

        /// <summary>
        /// Starts the controller only while dirty, unless force is set.
        /// </summary>
        public void StartEffectController(bool force = false)
        {
            if (IsDirty || force)
                effectsController.Start(OnMimicLedFrame);
        }

        /// <summary>
        /// The frame's first channel goes to Led1 and its second channel to Led2.
        /// </summary>
        public virtual void OnMimicLedFrame(ProDeviceColorEffectFrame frame)
        {
            if (Services.AppSettings.ClinkSettings.EnableMimicAnimation && Protocol >= ProDeviceProtocol.PWM)
            {
                ParseMimicColors(Led1, frame.FirstChannel);
                ParseMimicColors(Led2, frame.SecondChannel);
            }
        }

        protected void ParseMimicColors(LedStripSensorViewModelBase ledStrip, RgbColor[] colors)
        {
            // A strip takes mimic colours while edits are pending, or whenever it plays in
            // Software mode.
            if (IsDirty || ledStrip.PlaybackMode == ProDevicePlaybackMode.Software)
                ledStrip.ParseDirectColors(colors);
        }

        /// <summary>
        /// Protected so subclasses can arm the turn-off timer after their own send.
        /// </summary>
        protected readonly ProDevicesUILedEffectController effectsController;

        private LedStripSensorViewModelBase led1;
        private LedStripSensorViewModelBase led2;
        private LedStripGroupViewModel dialogMainPart;
        private ProDeviceProtocol protocol;
        /// <summary>
        /// Protected; writing the field directly skips the timer and controller logic in the
        /// IsDirty setter.
        /// </summary>
        protected bool isDirty;
    }
}
