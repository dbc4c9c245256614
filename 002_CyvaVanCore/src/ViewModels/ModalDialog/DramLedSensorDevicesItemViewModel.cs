/*
 * Device list row for one RGB Pro color sensor of a DRAM LED device. Firmware, bootloader and
 * update data come from the sensor, while the base class still uses the parent device for the
 * instance key, ordering, filter and commands. The name is the parent's name with the sensor's
 * name put in place of "DRAM", and sensor property changes re-raise the version properties until
 * Dispose.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.ModalDialog;
using CyvaVan.Core.ViewModels.ProDevices;
using CyvaVan.Core.ViewModels.Sensors;
using GalaSoft.MvvmLight.Command;

namespace CyvaVan.Core.ViewModels.ModalDialog
{
    public class DramLedSensorDevicesItemViewModel : BaseDevicesItemViewModel
    {
        private DramLedRgbProColorSensorViewModel sensor;

        private IDisposable subscription;

        public DramLedSensorDevicesItemViewModel(DeviceViewModelBase parentDevice, ISensorViewModel sensor)
            : base(parentDevice)
        {
            // The constructor needs a DramLedRgbProColorSensorViewModel, since the next two lines
            // read its members.
            this.sensor = sensor as DramLedRgbProColorSensorViewModel;
            // Every occurrence is replaced; for example a base name "M DRAM X" with sensor name
            // "S1" becomes "M S1 X".
            Name = Name.Replace("DRAM", this.sensor.Name);
            subscription = this.sensor.OnPropertyChanged.Subscribe(OnPropertyChanged);
        }

        public DramLedRgbProColorSensorViewModel Sensor
        {
            get
            {
                return sensor;
            }
        }

        public override bool HasFirmwareVersion
        {
            get
            {
                // All three flags are true whenever a sensor of the right type was given, as is
                // always the case once the constructor completes.
                return sensor != null;
            }
        }

        public override string FirmwareVersion
        {
            get
            {
                if (HasFirmwareVersion)
                {
                    return sensor.FirmwareVersion;
                }
                return string.Empty;
            }
        }

        public override bool HasBootloaderVersion
        {
            get
            {
                return sensor != null;
            }
        }

        public override string BootloaderVersion
        {
            get
            {
                if (HasBootloaderVersion)
                {
                    return sensor.BootloaderVersion;
                }
                return string.Empty;
            }
        }

        public override bool IsFirmwareUpdateable
        {
            get
            {
                return sensor != null;
            }
        }

        public override string FirmwareVersionAvailable
        {
            get
            {
                // Reads and writes go straight to the sensor, so HasFirmwareUpdate reflects the
                // sensor's available version, not the parent device's.
                return Sensor.FirmwareVersionAvailable;
            }
            set
            {
                Sensor.FirmwareVersionAvailable = value;
            }
        }

        public override void Dispose()
        {
            // Ends the sensor subscription; until then sensor changes keep raising notifications
            // on this row.
            subscription.Dispose();
        }
    }
}
