/*
 * Provides the state every device sensor shares: value, name, order, tile position and the
 * temperature sensor it follows. The dialog edits copies, and SaveDialogData and ResetDialogData
 * move them to and from settings through the virtual Internal* methods. SaveWithNotification saves
 * and then publishes the sensor on SensorChangedObservable. CopyToSensors picks targets of the
 * same runtime type, lets OnCopyToSensor write into each one, then saves and publishes each
 * target. The followed sensor is looked up in the shared pool by its saved key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.CpuId;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.CpuId;
using CyvaVan.Core.ViewModels.Sensors.Fans;
using GalaSoft.MvvmLight;

namespace CyvaVan.Core.ViewModels.Sensors
{
    /// <summary>
    /// One sensor of a device. The dialog edits Dialog* copies of its settings; SaveDialogData
    /// writes them to the settings and ResetDialogData reads them back.
    /// </summary>
    public abstract class SensorViewModelBase<T> : ViewModelBase, ISensorViewModel, IParentDeviceViewModel
    {
        /// <summary>
        /// Publishes the sensor itself after each SaveWithNotification.
        /// </summary>
        private readonly Subject<object> sensorChanged = new Subject<object>();
        /// <summary>
        /// Re-publishes the name of every PropertyChanged event, wired in the constructor.
        /// </summary>
        private readonly Subject<string> onPropertyChanged = new Subject<string>();
        private T value;
        private string name;
        private string measurementUnitKey;
        private int order;
        private ConfigurationTabSensorPosition position = new ConfigurationTabSensorPosition();
        private ISensorViewModel dialogGroup;

        protected SensorViewModelBase(DeviceViewModelBase parent, string measurementUnitKey, string sensorName, IAppCommonServices appServices, int orderNumber)
        {
            this.ParentDevice = parent;
            this.AppServices = appServices;
            this.measurementUnitKey = measurementUnitKey;
            this.name = sensorName;
            // Both fields start from the same number; SensorOrderNumber stays fixed while Order
            // can be changed.
            this.SensorOrderNumber = orderNumber;
            this.order = orderNumber;
            // Built from the parent's key and the sensor name; subclasses may replace it.
            this.InstanceKey = new SensorInstance(parent.InstanceKey, sensorName);
            this.PropertyChanged += (sender, e) => this.onPropertyChanged.OnNext(e.PropertyName);
        }

        public SensorInstance InstanceKey { get; protected set; }

        public DeviceViewModelBase ParentDevice { get; }

        public int SensorOrderNumber { get; }

        public virtual T Value
        {
            get { return this.value; }
            set { this.Set(ref this.value, value); }
        }

        public string Name
        {
            get { return this.name; }
            set { this.Set(ref this.name, value); }
        }

        public string MeasurementUnitKey
        {
            get { return this.measurementUnitKey; }
            set { this.Set(ref this.measurementUnitKey, value); }
        }

        public int Order
        {
            get { return this.order; }
            set { this.Set(ref this.order, value); }
        }

        public ConfigurationTabSensorPosition Position
        {
            get { return this.position; }
            set { this.Set(ref this.position, value); }
        }

        public virtual bool IsVisible => true;

        /// <summary>
        /// The localized name of the sensor's kind.
        /// </summary>
        public virtual string TypeLabel => string.Empty;

        public virtual GroupSupportType GroupSupportType => GroupSupportType.ReadOnly;

        public virtual CopyConfigurationMode CopyConfigurationMode => CopyConfigurationMode.Hidden;

        public IObservable<object> SensorChangedObservable => this.sensorChanged;

        public IObservable<string> OnPropertyChanged => this.onPropertyChanged;

        /// <summary>
        /// The temperature sensor this sensor follows: the saved choice while that sensor exists,
        /// or else the sensor's default.
        /// </summary>
        public ISensorViewModel Group
        {
            get
            {
                // Read from settings on every access.
                GroupSetting setting = this.AppServices.AppSettings.GetGroupSetting(this.InstanceKey);
                ISensorViewModel saved = setting == null ? null : SensorViewModelPool.Instance.Sensors.Data.FirstOrDefault(s => s.InstanceKey == setting.Temp);
                // When no choice is saved, or the chosen sensor is not in the pool,
                // GetDefaultGroup decides; it returns null here.
                return saved ?? this.GetDefaultGroup();
            }
        }

        public ISensorViewModel DialogGroup
        {
            get { return this.dialogGroup; }
            set { this.Set(ref this.dialogGroup, value); }
        }

        protected IAppCommonServices AppServices { get; }

        public virtual ISensorViewModel GetDefaultGroup()
        {
            return null;
        }

        public virtual void SaveDialogData()
        {
            this.InternalSaveDialogData();
        }

        public virtual void ResetDialogData()
        {
            this.InternalResetDialogData();
        }

        /// <summary>
        /// Saves the dialog's data and tells the device to apply it.
        /// </summary>
        public void SaveWithNotification()
        {
            this.SaveDialogData();
            this.sensorChanged.OnNext(this);
        }

        /// <summary>
        /// A sensor with a group the user chooses is unsaved until a group was saved.
        /// </summary>
        public virtual bool HasUnsavedProfileSettings()
        {
            // True only for sensors whose group the user chooses and that have no saved group
            // setting.
            return this.GroupSupportType == GroupSupportType.ReadWrite && this.AppServices.AppSettings.GetGroupSetting(this.InstanceKey) == null;
        }

        public virtual bool CanCopyToSensor(ISensorViewModel sensor)
        {
            // Requires the exact runtime type, so a JotunLedStripSensorViewModel cannot copy to a
            // LedStripSensorViewModel.
            return sensor != null && sensor != (object)this && sensor.GetType() == this.GetType();
        }

        /// <summary>
        /// Copies this sensor's configuration to the sensors it can be copied to, for the current
        /// profile and the given ones.
        /// </summary>
        public void CopyToSensors(List<ISensorViewModel> sensors, List<ProfileViewModel> profiles)
        {
            // The default OnCopyToSensor does nothing; profiles are passed only to
            // OnCopiedToSensors.
            foreach (ISensorViewModel sensor in sensors.Where(this.CanCopyToSensor))
            {
                this.OnCopyToSensor(sensor);
            }

            this.OnCopiedToSensors(sensors, profiles);
        }

        public virtual void Accept(ISensorViewModelVisitor visitor)
        {
            // The static type here matches only Visit(ISensorViewModel); a subclass must override
            // Accept to reach the float overload.
            visitor.Visit(this);
        }

        protected virtual void InternalSaveDialogData()
        {
            // Written only for user-chosen groups with a selection; the Group notification is
            // raised because Group is computed from settings.
            if (this.GroupSupportType == GroupSupportType.ReadWrite && this.DialogGroup != null)
            {
                this.AppServices.AppSettings.SaveGroupSetting(new GroupSetting { Instance = this.InstanceKey, Temp = this.DialogGroup.InstanceKey });
                this.RaisePropertyChanged(nameof(this.Group));
            }
        }

        protected virtual void InternalResetDialogData()
        {
            this.DialogGroup = this.Group;
        }

        protected virtual void OnCopyToSensor(ISensorViewModel sensor)
        {
        }

        protected virtual void OnCopiedToSensors(List<ISensorViewModel> sensors, List<ProfileViewModel> profiles)
        {
            // Each target saves its dialog copies, so whatever OnCopyToSensor wrote into them is
            // stored and sent to the device.
            foreach (SensorViewModelBase<T> sensor in sensors.Where(this.CanCopyToSensor).OfType<SensorViewModelBase<T>>())
            {
                sensor.SaveWithNotification();
            }
        }

        /// <summary>
        /// The processor's temperature, the default group of sensors that follow the CPU.
        /// </summary>
        protected ISensorViewModel GetCpuTemp()
        {
            // Returns the first temperature sensor of a processor unit in the pool, or null when
            // there is none.
            return SensorViewModelPool.Instance.Sensors.Data.OfType<TemperatureSensorViewModel>()
                .FirstOrDefault(t => (t.ParentDevice as CpuIdUnitViewModel)?.DeviceType == CpuIdDeviceType.Processor);
        }

        protected void RegisterInPool()
        {
            // Makes this sensor findable through the pool, as the Group lookup needs.
            SensorViewModelPool.Instance.RegisterSensor(this);
        }
    }
}
