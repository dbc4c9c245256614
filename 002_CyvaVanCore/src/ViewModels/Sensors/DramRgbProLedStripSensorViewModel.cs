/*
 * View model for one LED strip on a DRAM RGB Pro device. It adds an "all" mode and per-group
 * up/down flags on top of the shared LED strip base. Those extras live in a separate
 * extra-settings object that InternalResetDialogData loads and InternalSaveDialogData writes back
 * alongside the base settings. Toggling DialogIsAll updates every dialog group's directions and
 * pushes the first group's parameters to the channel controller. Incoming direct colors are split
 * across the dialog groups in order. In all mode with a horizontal group, they are first spread so
 * each group is filled with one repeated color.
 */
using System;
using System.Linq;
using CyvaVan.Common.Shared.Extensions;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.Services;
using CyvaVan.Core.Settings;
using CyvaVan.Core.Utils;
using CyvaVan.Core.ViewModels.ProDevices.DramRgbPro;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using CyvaVan.Core.ViewModels.Sensors.LedStrips;

namespace CyvaVan.Core.ViewModels.Sensors
{
    public class DramRgbProLedStripSensorViewModel : LedStripSensorViewModelBase
    {
        private DramRgbProLedStripExtraSettings extraSettings;
        private bool dialogIsAll;

        public DramRgbProLedStripSensorViewModel(ProDeviceSensorID sensorId, DeviceViewModelBase parentDevice, string sensorName, IAppCommonServices appServices) :
            base(parentDevice, sensorName, appServices, sensorId.LedIndex)
        {
            LedStripGroups.ClearAll();
            modesCache.Add(new ComboboxItemBase<LedStripMode>(SensorHelper.ToString(LedStripMode.None, AppServices.StringProvider), LedStripMode.Customized));
            UpdateValue();
            ResetDialogData();
        }

        public DramRgbProLedStripExtraSettings ExtraSettings
        {
            get { return extraSettings; }
        }

        public bool IsAll
        {
            // Reads the saved value, so it depends on InternalResetDialogData having loaded
            // extraSettings; DialogIsAll holds the dialog's unsaved choice.
            get { return extraSettings.IsAll; }
        }

        public bool DialogIsAll
        {
            get { return dialogIsAll; }
            set
            {
                // Set returns false when the value is unchanged, so assigning the same value does
                // no work and does not mark the sensor dirty.
                if (Set(ref dialogIsAll, value))
                {
                    foreach (DramRgbProLedStripGroupViewModel o in DialogLedStripGroups.OfType<DramRgbProLedStripGroupViewModel>().ToList())
                    {
                        o.UpdateDirections(dialogIsAll);
                        // Leaving all mode drops any group set to Horizontal50 back to None.
                        if (!DialogIsAll && o.DialogLedStripGroupMode == LedStripGroupMode.Horizontal50)
                        {
                            o.DialogLedStripGroupMode = LedStripGroupMode.None;
                        }
                    }
                    // The dialog strip mode is re-announced so bindings reread it after the all
                    // flag changes.
                    RaisePropertyChanged(() => DialogLedStripMode);
                    if (DialogLedStripGroups.Count > 0)
                    {
                        if (dialogIsAll)
                        {
                            ParentDevice.As<DramRgbProLedDeviceViewModel>().SelectFirstItem(this, false);
                        }
                        // The first group's parameters become the channel's parameters whether all
                        // mode was turned on or off; only turning it on also selects this strip's
                        // first item on the parent device.
                        LedStripChannelController.OverrideChannelParameters(DialogLedStripGroups[0], silentUpdate: false);
                    }
                    IsDirty = true;
                }
            }
        }

        protected override LedStripGeneralSettings GetDefaultGeneralSettings()
        {
            return LedStripGeneralSettings.CreateDramRgbProDefault(InstanceKey, Index);
        }

        public void AddNewGroup()
        {
            // The new group takes the next index, so its identifier is the entry at position
            // count. When the saved list is too short, an identifier built from the current tick
            // count plus count is appended. Example: with two groups and two identifiers, a third
            // is added and used at index 2.
            int count = LedStripGroups.Count;
            LedStripGeneralSettings generalSetting = AppServices.AppSettings.GetLedStripGeneralSettings(InstanceKey) ?? GetDefaultGeneralSettings();
            if (count >= generalSetting.StripGroupIdentifiers.Count)
            {
                generalSetting.StripGroupIdentifiers.Add((DateTime.Now.Ticks + count).ToString());
            }
            DramRgbProLedStripGroupViewModel stripGroup = new DramRgbProLedStripGroupViewModel(ParentDevice, this, generalSetting.StripGroupIdentifiers[count], OriginalSensorName, AppServices, count);
            stripGroup.IsDirtyChanged += OnIsDirtyChanged;
            stripGroup.DialogIsDown = extraSettings.IsDown(stripGroup.DialogIndex);
            LedStripGroups.Add(stripGroup);
            ResetDialogData();
            // In all mode, once there is more than one dialog group, the new group takes the first
            // group's parameters.
            if (DialogIsAll && DialogLedStripGroups.Count > 1)
            {
                LedStripChannelController.CopyParameters(DialogLedStripGroups[0], stripGroup);
            }
        }

        protected override void InternalSaveDialogData()
        {
            base.InternalSaveDialogData();
            extraSettings.IsAll = DialogIsAll;
            foreach (DramRgbProLedStripGroupViewModel o in DialogLedStripGroups.OfType<DramRgbProLedStripGroupViewModel>().ToList())
            {
                extraSettings.SetUp(o.DialogIndex, o.DialogIsDown);
            }
            AppServices.AppSettings.SaveDramRgbProLedStripExtraSettings(extraSettings);
        }

        protected override void InternalResetDialogData()
        {
            // extraSettings must be loaded before DialogIsAll is assigned from IsAll, which reads
            // it; a default object is built when none is stored for this instance.
            extraSettings = AppServices.AppSettings.GetDramRgbProLedStripExtraSettings(InstanceKey) ?? DramRgbProLedStripExtraSettings.CreateDefaultExtraSettings(InstanceKey);
            DialogIsAll = IsAll;
            foreach (DramRgbProLedStripGroupViewModel o in DialogLedStripGroups.OfType<DramRgbProLedStripGroupViewModel>().ToList())
            {
                o.DialogIsDown = extraSettings.IsDown(o.DialogIndex);
            }
            base.InternalResetDialogData();
        }

        internal override void ParseDirectColors(RgbColor[] data)
        {
            if (DialogIsAll && DialogLedStripGroups.Any(g => g.DialogLedStripGroupDirection.IsHorizontal()))
            {
                ParseHorizontalDirectColors(data);
            }
            else
            {
                ParseGeneralDirectColors(data);
            }
        }

        private void ParseGeneralDirectColors(RgbColor[] data)
        {
            int beginIndex = 0;
            foreach (LedStripGroupViewModel o in DialogLedStripGroups.ToList())
            {
                // Each group consumes colors starting at beginIndex and returns where the next
                // group should start, so groups read consecutive slices of data in list order.
                beginIndex = o.ParseDirectColors(data, beginIndex);
            }
        }

        private void ParseHorizontalDirectColors(RgbColor[] data)
        {
            int step = LedStripModeHelper.GetLedCount(DialogLedStripMode);
            int total = step * DialogLedStripGroups.Count;
            // Nothing is parsed when the mode has no LEDs, there are no groups, or data is shorter
            // than one strip.
            if (total > 0 && data.Length >= step)
            {
                RgbColor[] newData = new RgbColor[total];
                // Takes as many source colors as there are groups from the middle of the strip and
                // repeats each one step times. Example: step 10 and three groups give to = 3, end
                // = 5 and total 30, so newData holds data[3] ten times, then data[4], then
                // data[5].
                int to = (step - DialogLedStripGroups.Count) / 2;
                int end = to + DialogLedStripGroups.Count - 1;
                int index = 0;
                for (int i = to; i <= end; i++)
                {
                    for (int j = 0; j < step; j++)
                    {
                        newData[index++] = data[i];
                    }
                }
                ParseGeneralDirectColors(newData);
            }
        }
    }
}
