using System;
using System.Linq;
using System.Reactive.Subjects;
using CyvaVan.Common.DevicesDefinitions;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.Services;
using CyvaVan.Core.Utils;
using GalaSoft.MvvmLight;

namespace CyvaVan.Core.ViewModels
{
    /// <summary>
    /// One device the service reports, identified by its instance key.
    /// </summary>
    public abstract class DeviceViewModelBase : ViewModelBase, IComparable<DeviceViewModelBase>
    {
        protected readonly IAppCommonServices commonServices;

        private readonly Subject<string> onPropertyChanged = new Subject<string>();
        private string title;
        private string deviceName;
        private string deviceNameForSensorPrefix;

        protected DeviceViewModelBase(DeviceInstance instance, IAppCommonServices appCommonServices)
        {
            this.InstanceKey = instance;
            this.commonServices = appCommonServices;
            this.PropertyChanged += (sender, e) => this.onPropertyChanged.OnNext(e.PropertyName);
        }

        public DeviceInstance InstanceKey { get; }

        public IAppCommonServices CommonServices => this.commonServices;

        /// <summary>
        /// Set to a resource key of the device kind's title; read as its text, with the device's
        /// number where the kind shows one. An unset title reads null.
        /// </summary>
        public string Title
        {
            get
            {
                string text = this.title == null ? null : this.commonServices.StringProvider.GetString(this.title);
                return text != null && this.UseNumberInTitle
                    ? SensorHelper.GetDeviceTitle(text, 1 + this.commonServices.DevicesPool.Devices.Count(d => d.GetType() == this.GetType() && d.CompareTo(this) < 0))
                    : text;
            }

            set { this.Set(ref this.title, value); }
        }

        /// <summary>
        /// The name the device reports for itself.
        /// </summary>
        public string DeviceName
        {
            get { return this.deviceName; }
            set { this.Set(ref this.deviceName, value); }
        }

        public string DeviceNameForSensorPrefix
        {
            get { return this.deviceNameForSensorPrefix; }
            set { this.Set(ref this.deviceNameForSensorPrefix, value); }
        }

        /// <summary>
        /// Whether the device is the Barbuda controller, its lighting part or its bootloader.
        /// </summary>
        public bool IsBarbuda => BarbudaFamilyDefinition.IsMember(this.InstanceKey.DeviceTypeInfo);

        /// <summary>
        /// The name of every property that changes.
        /// </summary>
        public IObservable<string> OnPropertyChanged => this.onPropertyChanged;

        /// <summary>
        /// Whether the title shows the device's number among the devices of its kind.
        /// </summary>
        protected virtual bool UseNumberInTitle => false;

        public virtual bool IsThisDeviceData(DeviceCommunicationData data)
        {
            return data.DeviceInfo == this.InstanceKey;
        }

        /// <summary>
        /// Takes one reading of this device; readings the device does not show are ignored.
        /// </summary>
        public virtual void ProcessData(DeviceCommunicationData data)
        {
        }

        /// <summary>
        /// Called after the current profile changed, to send the profile's settings to the device.
        /// </summary>
        public virtual void OnProfile()
        {
        }

        /// <summary>
        /// Devices sort by kind, then by serial number and position.
        /// </summary>
        public int CompareTo(DeviceViewModelBase other)
        {
            int result = string.Compare(this.GetType().Name, other.GetType().Name, StringComparison.Ordinal);
            if (result == 0)
            {
                result = string.Compare(this.InstanceKey.SerialNumber, other.InstanceKey.SerialNumber, StringComparison.Ordinal);
            }

            return result != 0 ? result : this.InstanceKey.Index.CompareTo(other.InstanceKey.Index);
        }
    }
}
