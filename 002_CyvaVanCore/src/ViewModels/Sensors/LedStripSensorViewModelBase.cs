/*
 * Models one LED channel with its strip mode, brightness and ordered groups. Construction reads
 * the saved group identifiers from the general settings and creates one group for each. Reset
 * fills the dialog list with those same group objects and reloads each one. Save writes the
 * general settings, including the dialog's group order, then rebuilds the saved list from the
 * dialog groups, and each group saves its own settings. Device commands and the shown colour use
 * the saved groups, while live colours are split over the dialog groups.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CyvaVan.Common.DevicesDefinitions.ProDevices;
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.Services;
using CyvaVan.Core.Utils;
using CyvaVan.Core.ViewModels.BarbudaAntigua;

namespace CyvaVan.Core.ViewModels.Sensors
{
    /// <summary>
    /// One LED channel of a lighting device: what is connected to it (the strip mode), its
    /// brightness and the groups of LEDs that each play an effect. The dialog edits copies of the
    /// groups; saving makes them the channel's groups.
    /// </summary>
    public abstract class LedStripSensorViewModelBase : SensorViewModelBase<RgbColor>
    {
        /// <summary>
        /// Built once by the virtual GenerateModes inside the base constructor, so an override runs
        /// before its own class's constructor body and must not rely on that state.
        /// </summary>
        protected List<ComboboxItemBase<LedStripMode>> modesCache;

        private LedStripMode dialogLedStripMode;
        private byte dialogBrightness;
        private bool isDirty;
        private ProDevicePlaybackMode playbackMode;

        protected LedStripSensorViewModelBase(DeviceViewModelBase parent, string sensorName, IAppCommonServices appServices, ProDeviceLedStripIndexType index)
            : base(parent, string.Empty, sensorName, appServices, (int)index)
        {
            // Index and OriginalSensorName are set before GenerateModes and CreateGroup run,
            // because CreateGroup uses OriginalSensorName.
            this.Index = (int)index;
            this.OriginalSensorName = sensorName;
            this.modesCache = this.GenerateModes();
            // Default settings are used when nothing is saved for this channel's key.
            List<string> identifiers = this.GeneralSettings.StripGroupIdentifiers;
            for (int i = 0; i < identifiers.Count; i++)
            {
                // The list position becomes the group's index: the first identifier gives
                // DialogIndex 0.
                this.LedStripGroups.Add(this.CreateGroup(identifiers[i], i));
            }
        }

        public event EventHandler<bool> IsDirtyChanged;

        public int Index { get; }

        public string OriginalSensorName { get; }

        /// <summary>
        /// Hardware: the device plays the effects itself; Software: the client sends each frame.
        /// </summary>
        public ProDevicePlaybackMode PlaybackMode
        {
            get { return this.playbackMode; }
            set { this.Set(ref this.playbackMode, value); }
        }

        /// <summary>
        /// Read from settings on each access. The default is saved only when InternalSaveDialogData
        /// writes the object it returns.
        /// </summary>
        public LedStripGeneralSettings GeneralSettings => this.AppServices.AppSettings.GetLedStripGeneralSettings(this.InstanceKey) ?? this.GetDefaultGeneralSettings();

        /// <summary>
        /// The saved groups.
        /// </summary>
        public LedStripGroupCollection LedStripGroups { get; } = new LedStripGroupCollection();

        /// <summary>
        /// The groups as the dialog edits them.
        /// </summary>
        public ObservableCollection<LedStripGroupViewModel> DialogLedStripGroups { get; } = new ObservableCollection<LedStripGroupViewModel>();

        public List<ComboboxItemBase<LedStripMode>> Modes => this.modesCache;

        public LedStripMode DialogLedStripMode
        {
            get
            {
                return this.dialogLedStripMode;
            }

            set
            {
                // Only a real change marks the channel dirty; the same holds for brightness.
                if (this.Set(ref this.dialogLedStripMode, value))
                {
                    this.IsDirty = true;
                }
            }
        }

        public byte DialogBrightness
        {
            get
            {
                return this.dialogBrightness;
            }

            set
            {
                if (this.Set(ref this.dialogBrightness, value))
                {
                    this.IsDirty = true;
                }
            }
        }

        public bool IsDirty
        {
            get
            {
                return this.isDirty;
            }

            set
            {
                // Raises IsDirtyChanged on every assignment, including the false set after a save
                // or reset.
                this.Set(ref this.isDirty, value);
                this.IsDirtyChanged?.Invoke(this, value);
            }
        }

        /// <summary>
        /// Shows the colour of the first saved group.
        /// </summary>
        public void UpdateValue()
        {
            // Uses the saved colour of the first saved group; a channel with no groups shows
            // RgbColor.Empty.
            this.Value = this.LedStripGroups.Count > 0 ? this.LedStripGroups[0].CurrentSettings.StripGroup.ColorFirst : RgbColor.Empty;
        }

        /// <summary>
        /// A saved strip mode this channel no longer offers becomes the first one it offers;
        /// true when it did.
        /// </summary>
        public bool CorrectObsoleteSettings()
        {
            // Nothing changes when no modes are offered or the saved mode is among them.
            if (this.modesCache.Count == 0 || this.modesCache.Any(m => m.Value == this.GeneralSettings.LedStripMode))
            {
                return false;
            }

            // Only the dialog copy changes and the channel is marked dirty; the correction stays
            // until a save.
            this.DialogLedStripMode = this.modesCache[0].Value;
            return true;
        }

        public void Remove(LedStripGroupViewModel group)
        {
            int index = this.DialogLedStripGroups.IndexOf(group);
            if (index >= 0)
            {
                // Only the dialog list loses the group; the saved groups stay until a save.
                this.DialogLedStripGroups.RemoveAt(index);
                for (int i = index; i < this.DialogLedStripGroups.Count; i++)
                {
                    // The groups after it move up one: removing index 1 of A, B, C turns C's
                    // DialogIndex from 2 into 1.
                    this.DialogLedStripGroups[i].DialogIndex = i;
                }

                this.SetDialogMainPartAfterRemove(index, group);
                this.IsDirty = true;
            }
        }

        public virtual List<LedStripGroup> GetNativeLedStripGroups()
        {
            // Reads the saved settings of the saved groups, not the dialog copies.
            return this.LedStripGroups.Select(g => g.CurrentSettings.StripGroup).ToList();
        }

        /// <summary>
        /// The channel's part of the device command: strip mode, brightness, group count, then
        /// each saved group.
        /// </summary>
        internal virtual byte[] CreateLedCommunicationData()
        {
            // Built from saved settings, so dialog edits reach the device only after a save.
            return BarbudaAntiguaCommunicationDataHelper.CreateLedCommunicationDataFromSettings(this.GeneralSettings, this.LedStripGroups.Select(g => g.CurrentSettings).ToList());
        }

        /// <summary>
        /// Colours of the whole channel, split among the groups in order.
        /// </summary>
        internal virtual void ParseDirectColors(RgbColor[] colors)
        {
            int index = 0;
            // A snapshot list is used; each group returns where the next one starts. With two
            // groups of 8 LEDs, the first takes colours 0 to 7 and the second takes 8 to 15.
            foreach (LedStripGroupViewModel group in this.DialogLedStripGroups.ToList())
            {
                index = group.ParseDirectColors(colors, index);
            }
        }

        protected override void InternalSaveDialogData()
        {
            base.InternalSaveDialogData();
            LedStripGeneralSettings settings = this.GeneralSettings;
            settings.Sensor = this.InstanceKey;
            settings.LedStripMode = this.DialogLedStripMode;
            settings.Brightness = this.DialogBrightness;
            // The dialog groups' key names, in dialog order, become the identifiers the
            // constructor reads back.
            settings.StripGroupIdentifiers = this.DialogLedStripGroups.Select(g => g.InstanceKey.Name).ToList();
            this.AppServices.AppSettings.SaveLedStripGeneralSettings(settings);
            // ClearAll unregisters the old saved groups from the pool. Adding each dialog group
            // back registers it again, and the group saves its own settings before it is added.
            this.LedStripGroups.ClearAll();
            foreach (LedStripGroupViewModel group in this.DialogLedStripGroups)
            {
                group.SaveDialogData();
                this.LedStripGroups.Add(group);
            }

            // Runs after the groups are saved, so it reads the new first colour.
            this.UpdateValue();
            this.IsDirty = false;
        }

        protected override void InternalResetDialogData()
        {
            base.InternalResetDialogData();
            LedStripGeneralSettings settings = this.GeneralSettings;
            // The setters may mark the channel dirty here; the flag is cleared at the end.
            this.DialogLedStripMode = settings.LedStripMode;
            this.DialogBrightness = settings.Brightness;
            this.DialogLedStripGroups.Clear();
            // The dialog list gets the saved group objects themselves, reset from their settings.
            // Groups removed in the dialog come back, and the dialog's edits are dropped.
            foreach (LedStripGroupViewModel group in this.LedStripGroups)
            {
                group.ResetDialogData();
                this.DialogLedStripGroups.Add(group);
            }

            this.IsDirty = false;
        }

        protected void OnIsDirtyChanged(object sender, bool value)
        {
            // A group reporting clean does not clear the channel's flag; only the channel's own
            // save or reset does.
            this.IsDirty |= value;
        }

        /// <summary>
        /// The group the channel keeps under the identifier; called while the channel is built.
        /// </summary>
        protected virtual LedStripGroupViewModel CreateGroup(string identifier, int index)
        {
            // Called from the base constructor before a subclass's constructor body runs.
            return new LedStripGroupViewModel(this.ParentDevice, this, identifier, this.OriginalSensorName, this.AppServices, index);
        }

        protected virtual LedStripGeneralSettings GetDefaultGeneralSettings()
        {
            return LedStripGeneralSettings.CreateDefault(this.InstanceKey, this.Index);
        }

        /// <summary>
        /// The group after the removed one, or else the one before it, becomes the selected part.
        /// </summary>
        protected virtual void SetDialogMainPartAfterRemove(int id, LedStripGroupViewModel removed)
        {
            // Acts only when the removed group was the selected part of a device of this type.
            if (this.ParentDevice is BarbudaAntiguaLedDeviceViewModelBase device && device.DialogMainPart == removed)
            {
                // The index is clamped to the list. Removing index 1 of 3 leaves 2 groups, and
                // Min(1, 1) picks the group that followed. Removing index 2 of 3 gives Min(2, 1) =
                // 1, the group before it.
                device.DialogMainPart = this.DialogLedStripGroups.Count == 0 ? null : this.DialogLedStripGroups[Math.Min(id, this.DialogLedStripGroups.Count - 1)];
            }
        }

        protected virtual List<ComboboxItemBase<LedStripMode>> GenerateModes()
        {
            // Eight strip modes, each labelled with its localized name.
            return new[] { LedStripMode.Disconnected, LedStripMode.RGBLedStrip, LedStripMode.RGBLedFan, LedStripMode.RGBLedSpFan, LedStripMode.RGBLedLlFan, LedStripMode.RGBLedMlFan, LedStripMode.HDFan, LedStripMode.Audio }
                .Select(m => new ComboboxItemBase<LedStripMode>(SensorHelper.ToString(m, this.AppServices.StringProvider), m))
                .ToList();
        }
    }
}
