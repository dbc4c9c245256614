/*
 * Base for one row in a device list dialog that wraps a device view model and fixes its instance
 * key and display name at construction. It exposes commands that open the firmware update and
 * forced update dialogs through the static ViewModelLocator services, and one that stores
 * settings. Subclasses supply the firmware and bootloader data and decide what drives the change
 * notifications. Rows sort by comparing their wrapped devices.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Input;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Utils;
using CyvaVan.Core.ViewModels.Interfaces;
using CyvaVan.Core.ViewModels.ProDevices;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Ninject;
using IInstance = CyvaVan.Common.DevicesDefinitions.Common.DeviceInstance;

namespace CyvaVan.Core.ViewModels.ModalDialog
{
    public abstract class BaseDevicesItemViewModel : ViewModelBase, IComparable<BaseDevicesItemViewModel>, IDisposable
    {
        private DeviceViewModelBase device;
        
        protected BaseDevicesItemViewModel(DeviceViewModelBase device)
        {
            this.device = device;
            // The instance key and Name are computed once here, so later name changes on the
            // device do not update Name unless a subclass sets it.
            InstanceKey = device.InstanceKey;
            // GetDeviceName reads Device, which works only because the field is assigned on the
            // line above.
            Name = GetDeviceName();
            FirmwareUpdate = new RelayCommand<string>(DoFirmwareUpdate);
            ForceFirmwareUpdate = new RelayCommand(DoForceFirmwareUpdate);
            SaveSettings = new RelayCommand(StoreSettings);
        }

        public DeviceViewModelBase Device
        {
            get
            {
                return device;
            }
        }

        public ICommand FirmwareUpdate { get; private set; }

        public ICommand ForceFirmwareUpdate { get; private set; }

        public ICommand SaveSettings { get; private set; }

        /// <summary>
        /// Raising a change for Self in OnPropertyChanged makes bindings that take the whole item
        /// as their value re-evaluate.
        /// </summary>
        public object Self
        {
            get
            {
                return this;
            }
        }

        public IInstance InstanceKey { get; private set; }

        public string Name { get; protected set; }

        public bool HasFirmwareUpdate
        {
            get
            {
                // Null, empty or whitespace-only available versions all give false.
                return !string.IsNullOrWhiteSpace(FirmwareVersionAvailable);
            }
        }

        public bool CanStoreSettings
        {
            get
            {
                return Device is ICanStoreSettings;
            }
        }

        public abstract void Dispose();

        public abstract bool HasFirmwareVersion { get; }

        public abstract string FirmwareVersion { get; }

        public abstract bool HasBootloaderVersion { get; }

        public abstract string BootloaderVersion { get; }

        public abstract bool IsFirmwareUpdateable { get; }

        public abstract string FirmwareVersionAvailable { get; set; }

        public int CompareTo(BaseDevicesItemViewModel other)
        {
            // Ordering is delegated to the wrapped device; other must not be null because its
            // Device is read.
            return Device.CompareTo(other.Device);
        }

        public string GetFilter()
        {
            return FirmwareFilter.GetFilter(Device);
        }

        /// <summary>
        /// The property name is ignored, so every notification re-raises the same five properties
        /// whatever changed.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(() => HasFirmwareUpdate);
            RaisePropertyChanged(() => FirmwareVersionAvailable);
            RaisePropertyChanged(() => FirmwareVersion);
            RaisePropertyChanged(() => BootloaderVersion);
            RaisePropertyChanged(() => Self);
        }

        /// <summary>
        /// Picks a title that does not repeat text. With DeviceName "A" and Title "A B" it gives "A
        /// B"; with "A" and "C" it gives "A C". If either is null the other is used as it is.
        /// </summary>
        private string GetDeviceName()
        {
            string title = string.Empty;
            if (Device.DeviceName == null)
            {
                title = Device.Title;
            }
            else if (Device.Title == null)
            {
                title = Device.DeviceName;
            }
            else if (Device.Title.StartsWith(Device.DeviceName))
            {
                title = Device.Title;
            }
            else if (Device.DeviceName.StartsWith(Device.Title))
            {
                title = Device.DeviceName;
            }
            else
            {
                title = Device.DeviceName + " " + Device.Title;
            }
            // The manufacturer name is prepended with a space, and string.Join treats a null title
            // as empty.
            return string.Join(" ", DeviceNameExtractor.GetManufacturerName(Device.InstanceKey), title);
        }

        private void DoFirmwareUpdate(string path)
        {
            // The update process gets a list holding only this item, the device pool from the
            // container and the path passed as the command parameter.
            var vm = new DevicesUpdateProcessViewModel(ViewModelLocator.CommonServices, ViewModelLocator.Container.Get<DeviceViewModelsPool>(), new System.Collections.Generic.List<BaseDevicesItemViewModel>() { this }, path);
            ViewModelLocator.CommonServices.DialogService.ShowDialog("DevicesUpdateProcess", vm);
        }

        private void DoForceFirmwareUpdate()
        {
            // The forced update dialog is built for this item alone.
            var vm = ForceFirmwareUpdateViewModel.Create(ViewModelLocator.CommonServices, this);
            ViewModelLocator.CommonServices.DialogService.ShowDialog("ForceFirmwareUpdate", vm);
        }

        private void StoreSettings()
        {
            (Device as ICanStoreSettings).StoreSettings();
        }
    }
}
