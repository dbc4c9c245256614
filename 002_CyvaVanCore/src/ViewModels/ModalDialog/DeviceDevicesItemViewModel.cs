/*
 * Device list row for a whole device, where each version property tests whether the wrapped device
 * implements the matching interface and otherwise returns an empty string or false. It subscribes
 * to the device's property change stream, so any change on the device re-raises the row's version
 * properties. Dispose ends that subscription.
 */
using System;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.ModalDialog;
using CyvaVan.Core.ViewModels.ProDevices;
using GalaSoft.MvvmLight.Command;

namespace CyvaVan.Core.ViewModels.ModalDialog
{
    public class DeviceDevicesItemViewModel : BaseDevicesItemViewModel
    {
        private IDisposable subscription;

        public DeviceDevicesItemViewModel(DeviceViewModelBase device) : 
            base(device)
        {
            // The subscription is kept so Dispose can end it, and every device notification goes
            // to the base OnPropertyChanged, which re-raises the version properties.
            subscription = device.OnPropertyChanged.Subscribe(OnPropertyChanged);
        }

        public override bool HasFirmwareVersion
        {
            get
            {
                // Each Has and Is flag is a runtime type test on the device and can't change for
                // the life of this row.
                return Device is IContainsFirmwareVersion;
            }
        }

        public override string FirmwareVersion
        {
            get
            {
                if (HasFirmwareVersion)
                {
                    return (Device as IContainsFirmwareVersion).FirmwareVersion;
                }
                return string.Empty;
            }
        }

        public override bool HasBootloaderVersion
        {
            get
            {
                return Device is IContainsBootloaderVersion;
            }
        }

        public override string BootloaderVersion
        {
            get
            {
                if (HasBootloaderVersion)
                {
                    return (Device as IContainsBootloaderVersion).BootloaderVersion;
                }
                return string.Empty;
            }
        }

        public override bool IsFirmwareUpdateable
        {
            get
            {
                return Device is IFirmwareUpdateable;
            }
        }

        /// <summary>
        /// For a device that is not IFirmwareUpdateable the getter returns an empty string, so
        /// HasFirmwareUpdate is false, and the setter does nothing.
        /// </summary>
        public override string FirmwareVersionAvailable
        {
            get
            {
                if (Device is IFirmwareUpdateable)
                {
                    return (Device as IFirmwareUpdateable).FirmwareVersionAvailable;
                }
                return string.Empty;
            }
            set
            {
                if (Device is IFirmwareUpdateable)
                {
                    (Device as IFirmwareUpdateable).FirmwareVersionAvailable = value;
                }
            }
        }

        public override void Dispose()
        {
            // Until this runs the device keeps calling this row on every property change.
            subscription.Dispose();
        }
    }
}
