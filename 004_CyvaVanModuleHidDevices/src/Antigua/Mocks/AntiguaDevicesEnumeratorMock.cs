/*
 * Test double for the Antigua enumerator that keeps devices in two lists, normal and bootloader,
 * and moves a mock between them when it enters or leaves bootloader mode, so counts and indices
 * follow the current mode.
 */
using System.Collections.Generic;
using CyvaVan.Module.HidDevices.Antigua.Interface;

namespace CyvaVan.Module.HidDevices.Antigua.Mocks
{
    internal class AntiguaDevicesEnumeratorMock : IAntiguaDevicesEnumerator
    {
        private readonly List<AntiguaDeviceMock> devices = new List<AntiguaDeviceMock>();
        private readonly List<AntiguaBootloaderMock> bootloaders = new List<AntiguaBootloaderMock>();

        public int DevicesCount => devices.Count;

        public void AddMockDevice(string serial, bool isIncludeDeviation)
        {
            devices.Add(new AntiguaDeviceMock(serial, isIncludeDeviation, this));
        }

        public IAntiguaDevice OpenAntiguaDevice(int index)
        {
            return devices[index];
        }

        public int BootloaderDevicesCount => bootloaders.Count;

        public IAntiguaBootloaderDevice OpenAntiguaBootloaderDevice(int index)
        {
            return bootloaders[index];
        }

        /// <summary>
        /// Removing shifts later devices down by one, so an index obtained before this call may
        /// point at a different device afterwards.
        /// </summary>
        public void OnEnterBootloader(AntiguaDeviceMock device)
        {
            devices.Remove(device);
            bootloaders.Add(device.Bootloader);
        }

        public void OnBootloadFinished(AntiguaDeviceMock device)
        {
            bootloaders.Remove(device.Bootloader);
            devices.Add(device);
        }

        public void ForceUpdate(int seconds)
        {
        }
    }
}
