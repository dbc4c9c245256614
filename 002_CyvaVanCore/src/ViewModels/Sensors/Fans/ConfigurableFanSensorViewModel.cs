/*
 * Fan sensor with a user-set mode (automatic or fixed), a fixed percentage and a fixed speed,
 * stored per instance and per profile in the app settings. Dialog fields are filled from the
 * stored settings on reset and written back as a new ConfigurableFanSetting on save. Copying to
 * other sensors fills their dialog fields, then writes matching settings into every other selected
 * profile before saving each target fan.
 */
using System.Collections.Generic;
using System.Linq;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Core.Services;
using CyvaVan.Core.Settings;
using CyvaVan.Core.Utils;

namespace CyvaVan.Core.ViewModels.Sensors.Fans
{
    public class ConfigurableFanSensorViewModel : FanSpeedSensorViewModel
    {
        private readonly IAppCommonServices services;
        private ConfigurableFanMode dialogFanMode;
        private int dialogRpm;
        private int dialogPercentage;

        /// <summary>
        /// registerPool is passed as false, so the constructor never registers this sensor in the
        /// pool.
        /// </summary>
        public ConfigurableFanSensorViewModel(DeviceViewModelBase parent, string sensorName, IAppCommonServices appCommonServices, int orderNumber = -1) : 
            base(parent, sensorName, appCommonServices, false, orderNumber)
        {
            FillFanModes();
            services = appCommonServices;
        }

        public virtual bool IsNotBuiltInProfile
        {
            get { return Profile.Type == ProfileType.MyProfile; }
        }

        /// <summary>
        /// Looked up on every access from the current profile id, so it follows profile switches.
        /// </summary>
        public ProfileSettings Profile
        {
            get { return AppServices.AppSettings.GetProfileSetting(services.AppSettings.CurrentProfile); }
        }

        public List<ComboboxItemBase<ConfigurableFanMode>> FanModes { get; set; }

        public ConfigurableFanMode FanMode
        {
            get { return CurrentFanSettings.FanMode; }
        }

        public int Percentage
        {
            get { return CurrentFanSettings.Percentage; }
        }

        public int Speed
        {
            get { return CurrentFanSettings.Speed; }
        }

        /// <summary>
        /// Default bounds are 40 to 100 percent and 500 to 4000 rpm; subclasses may override them.
        /// </summary>
        public virtual int MaxPercentage
        {
            get { return 100; }
        }

        public virtual int MinPercentage
        {
            get { return 40; }
        }

        public virtual int MaxSpeed
        {
            get { return 4000; }
        }

        public virtual int MinSpeed
        {
            get { return 500; }
        }

        public ConfigurableFanMode DialogFanMode
        {
            get { return dialogFanMode; }
            set { Set(ref dialogFanMode, value); }
        }

        public int DialogPercentage
        {
            get
            {
                return dialogPercentage;
            }
            set
            {
                Set(ref dialogPercentage, value);
            }
        }

        public int DialogRpm
        {
            get
            {
                return dialogRpm;
            }
            set
            {
                Set(ref dialogRpm, value);
            }
        }

        public ConfigurableFanSetting CurrentFanSettings
        {
            // When nothing is stored for this instance, a fresh setting built from the current
            // profile and FanPumpType is returned without being saved; the setter persists
            // whatever it is given.
            get { return AppServices.AppSettings.GetFanSettings(InstanceKey) ?? new ConfigurableFanSetting(InstanceKey, Profile, FanPumpType); }
            set { AppServices.AppSettings.SaveFanSettings(value); }
        }

        protected virtual FanPumpType FanPumpType
        {
            get { return FanPumpType.Fan; }
        }

        protected override void InternalResetDialogData()
        {
            base.InternalResetDialogData();
            DialogFanMode = FanMode;
            DialogPercentage = Percentage;
            dialogRpm = Speed;
        }

        protected override void InternalSaveDialogData()
        {
            base.InternalSaveDialogData();
            CurrentFanSettings = CreateSettingsFromCurrentState();
        }

        public override bool HasUnsavedProfileSettings()
        {
            // A fan with no stored settings at all also counts as unsaved, even when the base
            // reports nothing unsaved.
            return base.HasUnsavedProfileSettings() || AppServices.AppSettings.GetFanSettings(InstanceKey) == null;
        }

        public virtual ConfigurableFanMode GetFanModeForBuiltInProfile()
        {
            return ConfigurableFanModeHelper.GetFanMode(FanPumpType, Profile, ConfigurableFanMode.Automatic);
        }

        protected virtual ConfigurableFanSetting CreateSettingsFromCurrentState()
        {
            return CreateSettingsFromCurrentState(Profile);
        }

        /// <summary>
        /// Builds settings for any profile from this sensor's dialog values, so copying can write
        /// one dialog state into several profiles.
        /// </summary>
        protected virtual ConfigurableFanSetting CreateSettingsFromCurrentState(ProfileSettings profile)
        {
            return new ConfigurableFanSetting(InstanceKey, profile, FanPumpType)
            {
                FanMode = DialogFanMode,
                Percentage = DialogPercentage,
                Speed = DialogRpm
            };
        }

        protected virtual void FillFanModes()
        {
            FanModes = new List<ComboboxItemBase<ConfigurableFanMode>>
            {
                new ComboboxItemBase<ConfigurableFanMode>(AppServices.StringProvider.GetString("FanModeOptions.Default"), ConfigurableFanMode.Automatic),
                new ComboboxItemBase<ConfigurableFanMode>(AppServices.StringProvider.GetString("FanModeOptions.Fixed"), ConfigurableFanMode.Fixed)
            };
        }

        protected override void OnCopyToSensor(ISensorViewModel sensor)
        {
            ConfigurableFanSensorViewModel s = sensor as ConfigurableFanSensorViewModel;
            // The target's dialog is reset first and then overwritten with this sensor's saved
            // mode, percentage and speed plus its group, not with this sensor's dialog values.
            s.ResetDialogData();
            s.DialogFanMode = FanMode;
            s.DialogGroup = Group;
            s.DialogPercentage = Percentage;
            s.DialogRpm = Speed;
        }

        protected override void OnCopiedToSensors(List<ISensorViewModel> sensors, List<ProfileViewModel> profiles)
        {
            // Only targets that pass CanCopyToSensor and are configurable fans are written.
            List<ConfigurableFanSensorViewModel> copiedPercentageFans = sensors.Where(s => CanCopyToSensor(s)).OfType<ConfigurableFanSensorViewModel>().ToList();
            // The current profile is skipped here. For each other profile, each fan's dialog state
            // is turned into settings for that profile. A group link is stored only for fans whose
            // group support is ReadWrite, and only when this sensor has a dialog group.
            foreach (ProfileViewModel profile in profiles.Where(p => p.Id != services.AppSettings.CurrentProfile))
            {
                var fansSettings = new List<ConfigurableFanSetting>();
                var groupSettings = new List<GroupSetting>();
                foreach (var fan in copiedPercentageFans)
                {
                    fansSettings.Add(fan.CreateSettingsFromCurrentState(profile.GetSettings()));
                    if (fan.GroupSupportType == GroupSupportType.ReadWrite && DialogGroup != null)
                    {
                        groupSettings.Add(new GroupSetting {Instance = fan.InstanceKey, Temp = DialogGroup.InstanceKey});
                    }
                }
                AppServices.AppSettings.SaveFanProfileSettings(fansSettings, profile.Id);
                AppServices.AppSettings.SaveGroupProfileSettings(groupSettings, profile.Id);
            }

            // Each target fan is saved last, after all other profiles have been written.
            foreach(var fan in copiedPercentageFans)
            {
                fan.SaveWithNotification();
            }
        }
    }
}
