using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using CyvaVan.Common.DevicesDefinitions.Dram;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Dram;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels.Sensors
{
    /// <summary>
    /// DRAM led sensor view model 
    /// </summary>
    public class DramLedRgbProColorSensorViewModel : LedColorSensorViewModelBase, ISelfParseCommunicationData
    {
        /// <summary>
        /// Firmware version
        /// </summary>
        private string firmwareVersion;

        /// <summary>
        /// Bootloader version
        /// </summary>
        private string bootloaderVersion;

        /// <summary>
        /// Firmware version available
        /// </summary>
        private string firmwareVersionAvailable;

        /// <summary>
        /// Every time the firmware version is set, this emits an empty string, so subscribers learn
        /// that it changed but not the value.
        /// </summary>
        private Subject<string> onSetVersion = new Subject<string>();
        /// <summary>
        /// Gets the main LED
        /// </summary>
        public override RgbColor MainLed
        {
            get
            {
                // The main LED is always green, whatever the current settings are.
                return new RgbColor(0x00, 0xFF, 0x00);
            }
        }

        /// <summary>
        /// Gets the firmware version.
        /// </summary>
        public string FirmwareVersion
        {
            get
            {
                return this.firmwareVersion;
            }

            private set
            {
                this.Set(ref this.firmwareVersion, value);
                // This emits even when Set finds the value unchanged.
                this.onSetVersion.OnNext(string.Empty);
            }
        }
        
        /// <summary>
        /// Gets the bootloader version.
        /// </summary>
        public string BootloaderVersion
        {
            get
            {
                return this.bootloaderVersion;
            }

            private set
            {
                this.Set(ref this.bootloaderVersion, value);
            }
        }


        /// <summary>
        /// This sensor never appears in the visible sensor list.
        /// </summary>
        public override bool IsVisible
        {
            get
            {
                return false;
            }

        }
        public IObservable<string> OnSetVersion
        {
            get
            {
                return this.onSetVersion;
            }
        }
        /// <summary>
        /// Gets or sets the FirmwareVersionAvailable to the available fw file
        /// </summary>
        public string FirmwareVersionAvailable
        {
            get
            {
                return this.firmwareVersionAvailable;
            }

            set
            {
                this.Set(ref this.firmwareVersionAvailable, value);
            }
        }
        /// <summary>
        /// Event handler for firmware updating error
        /// </summary>
        public event EventHandler FirmwareUpdateError;

        /// <summary>
        /// Event handler for when firmware load completes
        /// </summary>
        public event EventHandler FirmwareLoaded;

        /// <summary>
        /// Event handler for firmware update progress
        /// </summary>
        public event EventHandler<int> FirmwareProcess;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">The parent device</param>
        /// <param name="sensorName">Name of the sensor</param>
        /// <param name="index">Index of the sensor</param>
        /// <param name="appCommonServices">Common services</param>
        public DramLedRgbProColorSensorViewModel(DeviceViewModelBase parent, string sensorName, int index, IAppCommonServices appCommonServices)
            : base(parent, sensorName, appCommonServices, index)
        {
        }

        /// <summary>
        /// The parse method.
        /// </summary>
        /// <param name="data">Byte array with the info.</param>
        public void Parse(DeviceCommunicationData data)
        {
            // The path token decides how the payload is read: as a version string, a progress
            // byte, or an error signal.
            var type = DramPathTokenParser.Instance.GetEnumValue<DramSensorType>(data.DevicePathToken);

            if (type == DramSensorType.Firmware)
            {
                this.FirmwareVersion = ByteDataDeserializer.ConvertStringFromBytes(data.Data);
            }
            else if (type == DramSensorType.Bootloader)
            {
                this.BootloaderVersion = ByteDataDeserializer.ConvertStringFromBytes(data.Data);
            }
            else if (type == DramSensorType.FirmwareLoadingProcess)
            {
                // The first payload byte is a percentage, and 100 means the load is done. An empty
                // payload would throw here.
                if (data.Data[0] == 100)
                {
                    this.OnFirmwareLoaded();
                }
                else
                {
                    // Progress events carry 0–99, because 100 is routed to the loaded event
                    // instead.
                    this.OnFirmwareProcess(data.Data[0]);
            }
            }
            else if (type == DramSensorType.FirmwareUpdateError)
            {
                this.OnFirmwareUpdateError();
            }
        }

        /// <summary>
        /// Send a command to device to request firmware update
        /// </summary>
        /// <param name="path">Path of the .frmw file containing the fw image</param>
        public void UpdateFirmware(string path)
        {
            byte[] pathBytes = ByteDataSerializer.ConvertToBytes(path);
            // The payload is one byte for this sensor's order number followed by the serialized
            // path; for example, a 10-byte path gives 11 bytes.
            byte[] array = new byte[pathBytes.Length + 1];
            array[0] = (byte)this.SensorOrderNumber;
            Buffer.BlockCopy(pathBytes, 0, array, 1, pathBytes.Length);
            var dataStructure = new DeviceCommunicationData(
                this.ParentDevice.InstanceKey,
                DramPathTokenParser.Instance.CreateToken(DramControllerType.Single, DramLedType.RgbPro),
                array);
            
            this.AppServices.DataService.SendControlData(dataStructure);
        }

        /// <summary>
        /// Executes the FirmwareUpdateError event if any
        /// </summary>
        private void OnFirmwareUpdateError()
        {
            if (this.FirmwareUpdateError != null)
            {
                this.FirmwareUpdateError(this, new EventArgs());
            }
        }
        /// <summary>
        /// Executes the FirmwareLoaded event if any
        /// </summary>
        private void OnFirmwareLoaded()
        {
            if (this.FirmwareLoaded != null)
            {
                // The versions are cleared so they can be read again from the updated module. This
                // happens only if something subscribes to FirmwareLoaded; otherwise the old values
                // stay.
                this.FirmwareVersion = string.Empty;
                this.BootloaderVersion = string.Empty;
                this.FirmwareVersionAvailable = string.Empty;
                this.FirmwareLoaded(this, new EventArgs());
            }
        }

        /// <summary>
        /// Executes the FirmwareProcess event if any
        /// </summary>
        private void OnFirmwareProcess(int process)
        {
            if (this.FirmwareProcess != null)
            {
                this.FirmwareProcess(this, process);
            }
        }
    }
}
