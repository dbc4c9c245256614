/*
 * Holds application-wide settings on top of WriteableSettings. Each value is read once in the
 * constructor through ReadGeneral and cached; each setter updates the cache and writes the value
 * back through WriteGeneral straight away. It also keeps two lists, per-sensor configure settings
 * and configuration sets, which are changed in place and then rewritten whole. Setting
 * CurrentProfile switches the base profile and then publishes the new name on ProfileChange.
 * Configuration sets are time-stamped on save, so lookups can pick the most recent set that covers
 * a given sensor and profile.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;

using CyvaVan.Common.Shared.Utils;
using CyvaVan.Core.Data;
using CyvaVan.Core.Scripting;
using CyvaVan.Core.Settings;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Win7.Services.Settings
{
    public class AppSettings : WriteableSettings, IAppSettings
    {
        #region Own settings

        #region SaveSettings

        private const string SensorSettingsForConfigureKey = "SensorSettingsForConfigure";
        private const string GraphingSensorsKey = "GraphingSensors";
        /// <summary>
        /// Prefix only: GetSensorViewName and SaveSensorViewName append the identifier's string
        /// form, so each sensor gets its own stored key.
        /// </summary>
        private const string SensorViewName = "SensorViewName";
        private const string CheckForUpdatesKey = "CheckForUpdates";
        private const string CaseImageKey = "CaseImage";
        private const string IsNeverCheckUpdatesKey = "IsNeverCheckUpdates";
        private const string ClinkSettingsKey = "ClinkSettings";
        private const string BarbudaAntiguaWarningSettingsKey = "BarbudaAntiguaWarningSettings";

        private const string LogFilePathKey = "LogFilePath";
        private const string LoggingIntervalKey = "LoggingIntervalPath";
        private const string LogToFileEnabledKey = "LogToFileEnabled";

        private const string ConfigurationSetKey = "ConfigurationSet";

        /// <summary>
        /// Read once and then mutated in place by SaveSensorSettingsForConfigure. The field itself
        /// is never replaced, and the whole list is rewritten on every save.
        /// </summary>
        private readonly List<SensorSettingsForConfigure> configureSensors;
        /// <summary>
        /// Every stored configuration set across all sensors and profiles. It is rewritten whole by
        /// SaveConfigurationSet.
        /// </summary>
        private readonly List<ConfigurationSetSettings> configurationSetSettings;
        /// <summary>
        /// Backs ProfileChange. It is pushed to only by the CurrentProfile setter, after the base
        /// profile has been changed.
        /// </summary>
        private readonly ISubject<string> profileSubject;

        private CaseImageSettings caseImage;
        private bool isNeverCheckUpdates;
        private ClinkSettings clinkSettings;
        private BarbudaAntiguaWarningSettings barbudaAntiguaWarningSettings;

        private string logFilePath;
        private int loggingInterval;
        private bool logToFileEnabled;
        private List<SensorSettingsForLogging> graphingSensors;

        public AppSettings(IKeyValueStoreFactory keyValueStoreFactory)
            : base(keyValueStoreFactory)
        {
            profileSubject = new Subject<string>();
            configureSensors = ReadGeneral(SensorSettingsForConfigureKey, () => new List<SensorSettingsForConfigure>());
            configurationSetSettings = ReadGeneral(ConfigurationSetKey, () => new List<ConfigurationSetSettings>());
            caseImage = ReadGeneral<CaseImageSettings>(CaseImageKey);
            isNeverCheckUpdates = ReadGeneral<bool>(IsNeverCheckUpdatesKey);

            clinkSettings = ReadGeneral(ClinkSettingsKey, () => new ClinkSettings());
            barbudaAntiguaWarningSettings = ReadGeneral(BarbudaAntiguaWarningSettingsKey, () => new BarbudaAntiguaWarningSettings());

            // A null stored path falls back to the user's Personal folder.
            logFilePath = ReadGeneral<string>(LogFilePathKey) ?? Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            loggingInterval = ReadGeneral<int>(LoggingIntervalKey);
            logToFileEnabled = ReadGeneral<bool>(LogToFileEnabledKey);

            graphingSensors = this.ReadGeneral<List<SensorSettingsForLogging>>(GraphingSensorsKey, null);
        }
        #endregion // SaveSettings

        public IObservable<string> ProfileChange
        {
            get { return profileSubject; }
        }

        public CaseImageSettings CaseImage
        {
            get { return caseImage; }
            set
            {
                caseImage = value;
                WriteGeneral(value, CaseImageKey);
            }
        }

        public bool IsNeverCheckUpdates
        {
            get { return isNeverCheckUpdates; }
            set
            {
                isNeverCheckUpdates = value;
                WriteGeneral(value, IsNeverCheckUpdatesKey);
            }
        }

        /// <summary>
        /// Hides the base property so that every assignment through this type also notifies
        /// ProfileChange subscribers. The getter returns the base value unchanged.
        /// </summary>
        public new string CurrentProfile
        {
            get { return base.CurrentProfile; }
            set
            {
                ChangeCurrentProfile(value);
                profileSubject.OnNext(value);
            }
        }

        public ClinkSettings ClinkSettings
        {
            get { return clinkSettings; }
            set
            {
                clinkSettings = value;
                WriteGeneral(value, ClinkSettingsKey);
            }
        }

        public BarbudaAntiguaWarningSettings BarbudaAntiguaWarningSettings
        {
            get { return barbudaAntiguaWarningSettings; }
            set
            {
                barbudaAntiguaWarningSettings = value;
                WriteGeneral(value, BarbudaAntiguaWarningSettingsKey);
            }
        }

        #region Logging settings

        public string LogFilePath
        {
            get { return logFilePath; }
            set
            {
                logFilePath = value;
                WriteGeneral(value, LogFilePathKey);
            }
        }

        public int LoggingInterval
        {
            get { return loggingInterval; }
            set
            {
                loggingInterval = value;
                WriteGeneral(value, LoggingIntervalKey);
            }
        }

        public bool LogToFileEnabled
        {
            get { return logToFileEnabled; }
            set
            {
                logToFileEnabled = value;
                WriteGeneral(value, LogToFileEnabledKey);
            }
        }

        /// <summary>
        /// The setter stores the list reference and writes it. Changes made later to the same list
        /// are not written until the property is assigned again.
        /// </summary>
        public List<SensorSettingsForLogging> GraphingSensors
        {
            get { return graphingSensors; }
            set 
            {
                graphingSensors = value;
                WriteGeneral(graphingSensors, GraphingSensorsKey);
            }
        }

        #endregion // Logging settings

        #region Window layout

        /// <summary>
        /// Each stored identifier is cloned before its Order is optionally remapped through
        /// SensorsOrderDefinitions.GetSettingsOrder, so the stored entry is never altered by the
        /// lookup. With no match it returns CreateDefault(uid), which is not added to the list.
        /// </summary>
        public SensorSettingsForConfigure GetSensorSettingsForConfigure(UniqueIdentifier uid, bool reorder)
        {
            return configureSensors.FirstOrDefault(cs =>
            {
                var id = cs.UniqueId.Clone();
                id.Order = reorder ? SensorsOrderDefinitions.GetSettingsOrder(id.Order) : id.Order;
                return uid == id;
            }) ?? SensorSettingsForConfigure.CreateDefault(uid);
        }

        /// <summary>
        /// The match predicate remaps stored orders the same way as GetSensorSettingsForConfigure,
        /// so that lookup and save agree on which entry belongs to a sensor.
        /// </summary>
        public void SaveSensorSettingsForConfigure(SensorSettingsForConfigure sensor, bool reorder)
        {
            ListHelper<SensorSettingsForConfigure>.AddOrUpdate(configureSensors, sensor, cs =>
            {
                var id = cs.UniqueId.Clone();
                id.Order = reorder ? SensorsOrderDefinitions.GetSettingsOrder(id.Order) : id.Order;
                return id == sensor.UniqueId;
            });
            WriteGeneral(configureSensors, SensorSettingsForConfigureKey);
        }

        public string GetSensorViewName(UniqueIdentifier uid)
        {
            return ReadGeneral<string>(SensorViewName + uid);
        }

        public void SaveSensorViewName(UniqueIdentifier uid, string viewName)
        {
            WriteGeneral(viewName, SensorViewName + uid);
        }

        #endregion // Window layout

        #region State

        /// <summary>
        /// The timestamp is set before the list is updated, so GetUsedConfigurationSet ranks this
        /// set as the most recently saved one.
        /// </summary>
        public void SaveConfigurationSet(ConfigurationSetSettings configSet)
        {
            configSet.TimeStamp = DateTime.Now.Ticks;

            // Matches on OwnerSensor and OriginalProfile, so one sensor keeps at most one stored
            // set per profile.
            ListHelper<ConfigurationSetSettings>.AddOrUpdate(configurationSetSettings, configSet, cs => cs.OwnerSensor == configSet.OwnerSensor && cs.OriginalProfile == configSet.OriginalProfile);
            WriteGeneral(configurationSetSettings, ConfigurationSetKey);
        }

        /// <summary>
        /// Uses the set this instance owns for the current profile. Failing that, it builds a new
        /// set from the latest set in use, owned by the instance. Either way it makes sure the
        /// instance and the current profile are included. First throws InvalidOperationException
        /// when GetProfiles has no profile with the current id. The set is not saved here.
        /// </summary>
        public ConfigurationSetSettings GetOwnedConfigurationSet(SensorInstance instance)
        {
            var profile = CurrentProfile;

            var configSet = configurationSetSettings.FirstOrDefault(cs => cs.OwnerSensor == instance && cs.OriginalProfile == profile) ??
                    new ConfigurationSetSettings(GetUsedConfigurationSet(instance, profile))
                    {
                        OwnerSensor = instance,
                        OriginalProfile = profile
                    };

            if (!configSet.Sensors.Any(s => s == instance))
            {
                configSet.Sensors.Add(instance);
            }

            var currentProfile = CurrentProfile;
            if (!configSet.Profiles.Any(p => p.Id == currentProfile))
            {
                configSet.Profiles.Add(GetProfiles().First(p => p.Id == currentProfile));
            }

            return configSet;
        }

        /// <summary>
        /// Among sets that contain the instance and the profile, returns the one with the largest
        /// TimeStamp, or null when none match. Example: matches stamped 100, 300 and 200 sort to
        /// 100, 200, 300, so the set stamped 300 is returned.
        /// </summary>
        public ConfigurationSetSettings GetUsedConfigurationSet(SensorInstance instance, string profile)
        {
            return configurationSetSettings.Where(cs => cs.Sensors.Any(s => s == instance) &&
                                                        cs.Profiles.Any(p => p.Id == profile)).OrderBy(cs => cs.TimeStamp).LastOrDefault();
        }

        #endregion // State

        #endregion // Own settings

        /// <summary>
        /// Tells the data service that settings changed before UpdateProfileSettings runs.
        /// </summary>
        protected override void OnCurrentSettingsChanged()
        {
            ViewModelLocator.CommonServices.DataService.SettingsChanged();
            UpdateProfileSettings();
        }
    }
}
