using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Core.ViewModels
{
    /// <summary>
    /// A device whose firmware the client can update.
    /// </summary>
    public interface IFirmwareUpdateable
    {
        DeviceInstance InstanceKey { get; }

        /// <summary>
        /// The version the device runs now.
        /// </summary>
        string FirmwareVersion { get; }

        /// <summary>
        /// The version a newer firmware file offers; empty when there is none.
        /// </summary>
        string FirmwareVersionAvailable { get; set; }

        /// <summary>
        /// Whether the device is the Barbuda controller, its lighting part or its bootloader.
        /// </summary>
        bool IsBarbuda { get; }

        /// <summary>
        /// Whether the firmware update can flash the device over its USB connection.
        /// </summary>
        bool CanUpgradeFirmwareWithUsb { get; }
    }
}
