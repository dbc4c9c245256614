/*
 * Serializes access to a HID device: the constructor blocks on a semaphore from a pool keyed by
 * device path, Init attaches the opened device, and Dispose closes it, then releases the
 * semaphore.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using HidSharp;
using System;
using System.Collections.Generic;
using System.Threading;

namespace CyvaVan.Module.ProDevices.Common
{
    internal class ProDeviceGuardWrapper<T> : IDisposable where T : IProDevice
    {
        /// <summary>
        /// Being static in a generic class, there is one pool for each closed type T, so wrappers
        /// with different T draw from separate pools.
        /// </summary>
        private static readonly GuardsPool guardsPool = new GuardsPool();
        private T device;
        private SemaphoreSlim semaphore;

        public ProDeviceGuardWrapper(HidDevice device)
        {
            semaphore = guardsPool.GetGuard(device.DevicePath);
            // Blocks with no timeout; the wrapper holds the guard until Dispose.
            semaphore.Wait();
        }

        public T Device { get { return device; } }

        public ProDeviceGuardWrapper<T> Init(T device)
        {
            this.device = device;
            return this;
        }

        public void Dispose()
        {
            if (Device != null)
            {
                Device.Close();
            }
            semaphore.Release();
        }
    }

    internal interface IProDevicesProvider
    {
        IEnumerable<HidDevice> EnumerateDevices();
        IEnumerable<HidDevice> EnumerateBootloaders();
        void RemoveFromCache(string devicePath, DeviceInstance deviceInstance);
        void IgnoreWithTimeout(string devicePath);
    }
}
