/*
 * Presents the LED colour settings of a Coolit sensor and lets a dialog edit a working copy of
 * them. The stored settings are read through CurrentSettings each time, and a default is built
 * when none are stored. ResetDialogData copies the stored colours, temperatures and mode into the
 * Dialog properties. SaveDialogData writes them back as a new settings object. TempChangedAction
 * keeps the dialog temperature list ordered around the entry that was just edited.
 */
using CyvaVan.Common.DevicesDefinitions.Coolit;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.ViewModels.Coolit;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using CyvaVan.Core.Services;
using CyvaVan.Core.Utils;
using System.Collections.Generic;
using System.Linq;

namespace CyvaVan.Core.ViewModels.Sensors
{
    public class CoolitLedColorSensorViewModel : LedColorSensorViewModelBase, ICoolitSensor
    {
        private List<RgbColor> dialogColors;

        private List<byte> dialogTemperatures;

        private CoolitLedMode dialogMode;

        /// <summary>
        /// RegisterInPool runs before UpdateValue, so Value starts as the first stored colour.
        /// </summary>
        public CoolitLedColorSensorViewModel(CoolitSensorID sensorId, DeviceViewModelBase parent, string sensorName, IAppCommonServices appCommonServices)
            : base(parent, sensorName, appCommonServices)
        {
            SensorId = sensorId;
            RegisterInPool();
            UpdateValue();
        }

        /// <summary>
        /// The getter reads the settings store on every access. It never returns null: when nothing
        /// is stored, it falls back to defaults keyed by InstanceKey.
        /// </summary>
        public CoolitLedSettings CurrentSettings
        {
            set
            {
                AppServices.AppSettings.SaveCoolitLedSettings(value);
            }
            get
            {
                return AppServices.AppSettings.GetCoolitLedSettings(InstanceKey) ?? CoolitLedSettings.CreateDefault(InstanceKey);
            }
        }

        #region ICoolitSensor

        public CoolitSensorID SensorId { get; private set; }

        public override Fans.GroupSupportType GroupSupportType
        {
            get { return Fans.GroupSupportType.ReadWrite; }
        }
        #endregion

        public List<RgbColor> Colors
        {
            get
            {
                return CurrentSettings.Colors;
            }
        }

        public List<byte> Temperatures
        {
            get
            {
                // Each stored temperature passes through ConvertToDialogTemperature, and the
                // result is a new list. SaveDialogData applies ConvertFromDialogTemperature to
                // reverse this.
                return CurrentSettings.Temperatures.Select(t => ConvertToDialogTemperature(t)).ToList();
            }
        }

        public CoolitLedMode Mode
        {
            get
            {
                return CurrentSettings.Mode;
            }
        }
         
        public List<RgbColor> DialogColors
        {
            set { Set(ref dialogColors, value); }
            get { return dialogColors; }
        }
        public List<byte> DialogTemperatures
        {
            set { Set(ref dialogTemperatures, value); }
            get { return dialogTemperatures; }
        }
        public CoolitLedMode DialogMode
        {
            set { Set(ref dialogMode, value); }
            get { return dialogMode; }
        }

        /// <summary>
        /// A new list of the four modes is built on each read, in the order shown.
        /// </summary>
        public List<ComboboxItemBase<CoolitLedMode>> Modes
        {
            get
            {
                return new List<ComboboxItemBase<CoolitLedMode>>
                {
                    new ComboboxItemBase<CoolitLedMode> (SensorHelper.ToString(CoolitLedMode.ColorShift, AppServices.StringProvider), CoolitLedMode.ColorShift),
                    new ComboboxItemBase<CoolitLedMode> (SensorHelper.ToString(CoolitLedMode.ColorPulse, AppServices.StringProvider), CoolitLedMode.ColorPulse),
                    new ComboboxItemBase<CoolitLedMode> (SensorHelper.ToString(CoolitLedMode.Fading, AppServices.StringProvider), CoolitLedMode.Fading),
                    new ComboboxItemBase<CoolitLedMode> (SensorHelper.ToString(CoolitLedMode.Temperature, AppServices.StringProvider), CoolitLedMode.Temperature)
                };
            }
        }

        /// <summary>
        /// This assumes Colors holds at least one entry.
        /// </summary>
        public override RgbColor MainLed
        {
            get
            {
                return Colors[0];
            }
        }

        public override ISensorViewModel GetDefaultGroup()
        {
            return GetCpuTemp();
        }

        /// <summary>
        /// The stored settings are replaced before the base save runs. ToList stores a copy of the
        /// dialog colour list rather than the dialog's own list.
        /// </summary>
        public override void SaveDialogData()
        {
            CurrentSettings = new CoolitLedSettings(InstanceKey)
            {
                Colors = DialogColors.ToList(),
                Mode = DialogMode,
                Temperatures = DialogTemperatures.Select(t => ConvertFromDialogTemperature(t)).ToList(),
            };
            
            base.SaveDialogData();
        }

        /// <summary>
        /// The base reset runs first. The dialog then gets its own lists, so in-place edits such as
        /// those in TempChangedAction touch only that copy.
        /// </summary>
        public override void ResetDialogData()
        {
            base.ResetDialogData();

            DialogColors = Colors.ToList();
            DialogTemperatures = Temperatures.ToList();
            DialogMode = Mode;
        }

        public override bool HasUnsavedProfileSettings()
        {
            // This also reports unsaved settings while nothing is stored for this instance, that
            // is, while CurrentSettings still yields the default.
            return base.HasUnsavedProfileSettings() 
                || (AppServices.AppSettings.GetCoolitLedSettings(InstanceKey) == null);
        }

        public void UpdateValue()
        {
            Value = Colors[0];
        }

        /// <summary>
        /// After the entry at idx changes, entries on one side of it are clamped to its value. If
        /// it rose, later entries below it are raised to it. If it fell, earlier entries above it
        /// are lowered to it. Example: [30,40,50], with idx 0 raised from 30 to 45, becomes
        /// [45,45,50].
        /// </summary>
        public void TempChangedAction(int idx, byte oldValue, byte newValue)
        {
            var isIncreased = newValue > oldValue;

            if (isIncreased)
            {
                for (int i = idx + 1; i < DialogTemperatures.Count; i++)
                {
                    if (DialogTemperatures[idx] > DialogTemperatures[i])
                    {
                        // The write goes through the backing field and changes the list in place.
                        // Set is never called, which is why the change is raised explicitly at the
                        // end.
                        dialogTemperatures[i] = DialogTemperatures[idx];
                    }
                }
            }
            else
            {
                for (int i = idx - 1; i > -1; i--)
                {
                    if (DialogTemperatures[idx] < DialogTemperatures[i])
                    {
                        dialogTemperatures[i] = DialogTemperatures[idx];
                    }
                }
            }

            RaisePropertyChanged(() => DialogTemperatures);
        }
    }
}
