/*
 * Models one group of LEDs on a lighting channel. Its saved effect lives in settings under a key
 * made from the device, the channel's name and the group's identifier, and the dialog edits
 * separate copies. Changing a copy marks the group dirty and raises IsDirtyChanged. A mode that
 * drives the whole channel copies this group's settings to the channel's other dialog groups.
 * Saving writes the copies to settings and makes them the Value, and resetting reloads them. The
 * channel splits live colours among its groups through ParseDirectColors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.Services;
using CyvaVan.Core.Utils;
using CyvaVan.Core.ViewModels.BarbudaAntigua;
using CyvaVan.Core.ViewModels.Sensors.LedStrips;

namespace CyvaVan.Core.ViewModels.Sensors
{
    /// <summary>
    /// A run of LEDs on a channel that plays one effect. Its settings are kept per group under the
    /// group's identifier; the dialog edits the Dialog* copies.
    /// </summary>
    public class LedStripGroupViewModel : AlertStateNotifiableSensorViewModel<LedStripGroup>
    {
        /// <summary>
        /// Shared by every group; each call to RandomColor draws three bytes from it.
        /// </summary>
        private static readonly Random random = new Random();

        private int dialogIndex;
        private LedStripGroupMode dialogLedStripGroupMode;
        private LedStripGroupDirection dialogLedStripGroupDirection;
        private LedStripGroupSpeed dialogLedStripGroupSpeed;
        private LedStripColorType dialogLedStripColorType;
        private RgbColor dialogLedStripColorFirst;
        private RgbColor dialogLedStripColorSecond;
        private RgbColor actualColorFirst;
        private RgbColor actualColorSecond;
        private RgbColor dialogRandomColorSecond;
        private RgbColor tempControllableColor;
        /// <summary>
        /// Starts empty, so the preview has no colours until ParseDirectColors fills it.
        /// </summary>
        private List<RgbColor> directColors = new List<RgbColor>();
        private bool isDirty;

        /// <summary>
        /// Uses the position as the identifier, so index 3 gives identifier "3".
        /// </summary>
        public LedStripGroupViewModel(DeviceViewModelBase parentDevice, LedStripSensorViewModelBase parentViewModel, string sensorName, IAppCommonServices appServices, int index)
            : this(parentDevice, parentViewModel, index.ToString(), sensorName, appServices, index)
        {
        }

        public LedStripGroupViewModel(DeviceViewModelBase parentDevice, LedStripSensorViewModelBase parentViewModel, string identifier, string sensorName, IAppCommonServices appServices, int index = -1)
            : base(parentDevice, string.Empty, sensorName, appServices, index)
        {
            this.ParentViewModel = parentViewModel;
            this.dialogIndex = index;
            // The key adds the identifier to the device and channel name, so groups of one channel
            // keep separate settings. It must be set before CurrentSettings is read below, because
            // that lookup uses the key.
            this.InstanceKey = new SensorInstance(parentDevice.InstanceKey, sensorName, identifier);
            this.Value = this.CurrentSettings.StripGroup;
            this.InternalResetDialogData();
        }

        public event EventHandler<bool> IsDirtyChanged;

        public LedStripSensorViewModelBase ParentViewModel { get; }

        /// <summary>
        /// The group's place on its channel.
        /// </summary>
        public int DialogIndex
        {
            get { return this.dialogIndex; }
            set { this.Set(ref this.dialogIndex, value); }
        }

        public string OriginalSensorName => this.GetOriginalSensorName();

        /// <summary>
        /// Falls back to fresh settings for this key when none are saved. The fallback is stored
        /// only once InternalSaveDialogData saves it.
        /// </summary>
        public LedStripGroupSettings CurrentSettings => this.AppServices.AppSettings.GetLedStripGroupSettings(this.InstanceKey) ?? new LedStripGroupSettings(this.InstanceKey);

        public LedStripGroupMode LedStripGroupMode => this.CurrentSettings.StripGroup.Mode;

        public virtual LedStripGroupType GroupType => LedStripGroupType.None;

        /// <summary>
        /// Offers forward and backward only, built anew with localized labels on each read.
        /// </summary>
        public virtual List<ComboboxItemBase<LedStripGroupDirection>> Directions => new[] { LedStripGroupDirection.Forward, LedStripGroupDirection.Backward }
            .Select(d => new ComboboxItemBase<LedStripGroupDirection>(SensorHelper.ToString(d, this.AppServices.StringProvider), d)).ToList();

        public LedStripGroupMode DialogLedStripGroupMode
        {
            get
            {
                return this.dialogLedStripGroupMode;
            }

            set
            {
                // Only a real change marks the group dirty and passes the mode on. When
                // CopyParameters sends the same mode back from another group, this guard stops the
                // copying from going round again.
                if (this.Set(ref this.dialogLedStripGroupMode, value))
                {
                    this.IsDirty = true;
                    this.OnDialogLedStripGroupMode();
                }
            }
        }

        public LedStripGroupDirection DialogLedStripGroupDirection
        {
            get { return this.dialogLedStripGroupDirection; }
            set { this.SetDirty(ref this.dialogLedStripGroupDirection, value); }
        }

        public LedStripGroupSpeed DialogLedStripGroupSpeed
        {
            get { return this.dialogLedStripGroupSpeed; }
            set { this.SetDirty(ref this.dialogLedStripGroupSpeed, value); }
        }

        public LedStripColorType DialogLedStripColorType
        {
            get { return this.dialogLedStripColorType; }
            set { this.SetDirty(ref this.dialogLedStripColorType, value); }
        }

        public RgbColor DialogLedStripColorFirst
        {
            get { return this.dialogLedStripColorFirst; }
            set { this.SetDirty(ref this.dialogLedStripColorFirst, value); }
        }

        public RgbColor DialogLedStripColorSecond
        {
            get { return this.dialogLedStripColorSecond; }
            set { this.SetDirty(ref this.dialogLedStripColorSecond, value); }
        }

        /// <summary>
        /// The colours the preview plays: the chosen ones, or new random ones for random colours.
        /// </summary>
        public RgbColor ActualColorFirst
        {
            get { return this.actualColorFirst; }
            private set { this.Set(ref this.actualColorFirst, value); }
        }

        public RgbColor ActualColorSecond
        {
            get { return this.actualColorSecond; }
            private set { this.Set(ref this.actualColorSecond, value); }
        }

        /// <summary>
        /// The random second colour the preview plays now.
        /// </summary>
        public RgbColor DialogRandomColorSecond
        {
            get { return this.dialogRandomColorSecond; }
            set { this.Set(ref this.dialogRandomColorSecond, value); }
        }

        /// <summary>
        /// The colour a temperature-driven group shows now, as the device reports it.
        /// </summary>
        public RgbColor TempControllableColor
        {
            get { return this.tempControllableColor; }
            set { this.Set(ref this.tempControllableColor, value); }
        }

        /// <summary>
        /// The colours of the group's LEDs as the device shows them.
        /// </summary>
        public List<RgbColor> DirectColors
        {
            get { return this.directColors; }
            set { this.Set(ref this.directColors, value); }
        }

        public bool IsDirty
        {
            get
            {
                return this.isDirty;
            }

            // Raises IsDirtyChanged on every assignment, even when the value stays the same, so
            // the false set after a save or reset is always reported.
            set
            {
                this.Set(ref this.isDirty, value);
                this.IsDirtyChanged?.Invoke(this, value);
            }
        }

        public void GenerateRandomColorFirst()
        {
            // Despite the name, this uses the chosen first colour unless the colour type is
            // Random.
            this.ActualColorFirst = this.DialogLedStripColorType == LedStripColorType.Random ? RandomColor() : this.DialogLedStripColorFirst;
        }

        public void GenerateRandomColorSecond()
        {
            this.ActualColorSecond = this.DialogLedStripColorType == LedStripColorType.Random ? RandomColor() : this.DialogLedStripColorSecond;
        }

        /// <summary>
        /// The group as the dialog has it now.
        /// </summary>
        public LedStripGroup ToLedStripGroup()
        {
            // Starts from the saved group, so fields the dialog does not edit keep their saved
            // values. The dialog position becomes the group id: DialogIndex 2 gives GroupId 2.
            LedStripGroup group = this.CurrentSettings.StripGroup;
            group.GroupId = (byte)this.DialogIndex;
            group.Mode = this.DialogLedStripGroupMode;
            group.Direction = this.DialogLedStripGroupDirection;
            group.Speed = this.DialogLedStripGroupSpeed;
            group.ColorType = this.DialogLedStripColorType;
            group.ColorFirst = this.DialogLedStripColorFirst;
            group.ColorSecond = this.DialogLedStripColorSecond;
            return group;
        }

        public virtual string GetActualName()
        {
            return this.OriginalSensorName;
        }

        /// <summary>
        /// Takes this group's LEDs from the channel's colours, starting at index; returns where
        /// the next group starts.
        /// </summary>
        internal virtual int ParseDirectColors(RgbColor[] data, int index)
        {
            // The LED count follows the channel's dialog strip mode. For example, index 0 with 8
            // LEDs takes colours 0 to 7 and returns 8; an array that is too short gives fewer
            // colours rather than failing.
            int count = LedStripModeHelper.GetLedCount(this.ParentViewModel.DialogLedStripMode);
            this.DirectColors = data.Skip(index).Take(count).ToList();
            return index + count;
        }

        protected override void InternalSaveDialogData()
        {
            // The base saves first. Then the dialog copies go to settings under this group's key
            // and become the Value, and the group is marked clean.
            base.InternalSaveDialogData();
            LedStripGroup group = this.ToLedStripGroup();
            this.AppServices.AppSettings.SaveLedStripGroupSettings(new LedStripGroupSettings(this.InstanceKey) { StripGroup = group });
            this.Value = group;
            this.IsDirty = false;
        }

        protected override void InternalResetDialogData()
        {
            base.InternalResetDialogData();
            LedStripGroup group = this.CurrentSettings.StripGroup;
            // Fields are written directly rather than through the setters, so a reset neither
            // marks the group dirty nor copies its mode to the other groups. The preview colours
            // return to the saved ones, and DialogIndex is left as it is.
            this.dialogLedStripGroupMode = group.Mode;
            this.dialogLedStripGroupDirection = group.Direction;
            this.dialogLedStripGroupSpeed = group.Speed;
            this.dialogLedStripColorType = group.ColorType;
            this.dialogLedStripColorFirst = group.ColorFirst;
            this.dialogLedStripColorSecond = group.ColorSecond;
            this.actualColorFirst = group.ColorFirst;
            this.actualColorSecond = group.ColorSecond;
            this.RaisePropertyChanged(string.Empty);
            this.IsDirty = false;
        }

        protected void SetName()
        {
            this.Name = this.GetActualName();
        }

        protected virtual string GetOriginalSensorName()
        {
            // Numbers groups from one: DialogIndex 0 gives number 1. The name therefore follows
            // the group's position after a removal renumbers it.
            return LedStripNamingRule.GetName(this.ParentViewModel.OriginalSensorName, this.DialogIndex + 1);
        }

        protected virtual void OnDialogLedStripGroupMode()
        {
            this.OverrideChannelParameters(this);
        }

        /// <summary>
        /// In a mode that drives the whole channel, the other groups take this group's settings.
        /// </summary>
        protected virtual void OverrideChannelParameters(LedStripGroupViewModel ledGroup, bool force = false)
        {
            // Only modes the provider reports as channel modes reach the other groups. The force
            // flag is passed on as the controller's silent update, which leaves their dirty flags
            // as they were.
            if (LedStripGroupModeProvider.IsChannelMode(ledGroup.DialogLedStripGroupMode))
            {
                LedStripChannelController.OverrideChannelParameters(ledGroup, force);
            }
        }

        protected static bool IsProtocolCompatible(LedStripGroupViewModel source, LedStripGroupViewModel target)
        {
            // A parent of another device type reaches the check as null.
            return BarbudaAntiguaLedDeviceViewModelBase.IsProtocolCompatible(source.ParentDevice as BarbudaAntiguaLedDeviceViewModelBase, target.ParentDevice as BarbudaAntiguaLedDeviceViewModelBase);
        }

        private static RgbColor RandomColor()
        {
            var bytes = new byte[3];
            random.NextBytes(bytes);
            return new RgbColor(bytes);
        }

        private void SetDirty<TValue>(ref TValue field, TValue value, [CallerMemberName] string propertyName = null)
        {
            // CallerMemberName supplies the calling property's name, such as
            // DialogLedStripGroupSpeed, so the right change is announced. Only a real change marks
            // the group dirty.
            if (this.Set(propertyName, ref field, value))
            {
                this.IsDirty = true;
            }
        }
    }
}
