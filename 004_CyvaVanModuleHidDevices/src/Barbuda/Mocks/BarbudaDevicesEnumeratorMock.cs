/*
 * Keeps in-memory lists of simulated Barbuda devices and their bootloaders, and moves a device
 * between the two when it enters or finishes the bootloader. Indexes passed to the open methods
 * refer to the current list order. A move therefore shifts the later entries, and the moved item
 * goes to the end of its list.
 */
using CyvaVan.Module.HidDevices.Barbuda.Interface;
using System.Collections.Generic;

namespace CyvaVan.Module.HidDevices.Barbuda.Mocks
{
	internal class BarbudaDevicesEnumeratorMock : IBarbudaDevicesEnumerator
	{
		private readonly List<BarbudaDeviceMock> devices = new List<BarbudaDeviceMock>();

		private readonly List<BarbudaBootloaderMock> bootloaders = new List<BarbudaBootloaderMock>();

		public int DevicesCount => devices.Count;

		public void AddMockDevice(string serial, bool isIncludeDeviation)
		{
			devices.Add(new BarbudaDeviceMock(serial, isIncludeDeviation, this));
		}

		public IBarbudaDevice OpenBarbudaDevice(int index)
		{
			// An index outside 0 to DevicesCount - 1 throws ArgumentOutOfRangeException.
			return devices[index];
		}

		public int BootloaderDevicesCount => bootloaders.Count;

		public IBarbudaBootloaderDevice OpenBarbudaBootloaderDevice(int index)
		{
			return bootloaders[index];
		}

		public void OnEnterBootloader(BarbudaDeviceMock device)
		{
			devices.Remove(device);
			bootloaders.Add(device.Bootloader);
		}

		public void OnBootloadFinished(BarbudaDeviceMock device)
		{
			bootloaders.Remove(device.Bootloader);
			devices.Add(device);
		}

		public void ForceUpdate(int seconds)
		{
		}
	}
}
