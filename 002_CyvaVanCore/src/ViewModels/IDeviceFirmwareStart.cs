using System;

namespace CyvaVan.Core.ViewModels
{
    /// <summary>
    /// A running device that restarts into its bootloader to take new firmware.
    /// </summary>
    public interface IDeviceFirmwareStart
    {
        /// <summary>
        /// Fires whenever the device reports its firmware version.
        /// </summary>
        IObservable<string> OnSetVersion { get; }

        void StartFirmwareUpdate();
    }
}
