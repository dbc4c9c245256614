using System;
namespace CyvaVan.Common.DevicesDefinitions.ProDevices.Enums
{
    /// <summary>
    /// Describes Pro device's led modes
    /// </summary>
    public enum ProDeviceLedMode : Byte
    {
        /// <summary>
        /// This is backed by a byte. Off is 0, so it is the default led mode.
        /// </summary>
        Off = 0,

        /// <summary>
        /// One of the preset modes can only be reached via CUE, by using the Set Preset command,
        /// or manually with the ProDeviceLedModePersistentPreset USB packet and storing with the ProDeviceLedModeStoreFlash command.
        /// Modes can not be changed while in this state. Note that restoring to factory settings will erase all modes in the device.
        /// </summary>
        Preset = 1,

        /// <summary>
        /// Default mode, allow panel frame box have any colours
        /// </summary>
        Direct = 2,

        Fixed = 3,

        None = Off
    }
}
