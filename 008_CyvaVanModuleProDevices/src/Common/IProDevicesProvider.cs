/*
 * Finds devices and bootloaders over HID. Bootloaders come back as raw HID devices, which
 * OpenBootloaderDevice then returns held inside a guard wrapper.
 */
using System.Collections.Generic;
using HidSharp;

namespace CyvaVan.Module.ProDevices.Common
{
    internal interface IProDevicesProvider<TDevice, TBootloader> where TDevice : IProDevice where TBootloader : IProBootloader
    {
        IEnumerable<TDevice> EnumerateDevices();

        IEnumerable<HidDevice> EnumerateBootloaders();

        TDevice GetDevice(string serial);

        ProBootloaderGuardWrapper<TBootloader> OpenBootloaderDevice(HidDevice device);
    }
}
