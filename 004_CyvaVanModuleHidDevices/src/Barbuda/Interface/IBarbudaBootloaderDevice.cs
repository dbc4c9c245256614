/*
 * Describes a Barbuda device in bootloader mode; unlike the Antigua version, its firmware update
 * call returns void rather than a Task.
 */
using CyvaVan.Common.Shared.Utils;
using System;

namespace CyvaVan.Module.HidDevices.Barbuda.Interface
{
	public interface IBarbudaBootloaderDevice : IDisposable
	{
		string Serial { get; }

		string BootloaderVersion { get; }

		void RunFirmwareUpdate(string fileName, Action<int> onProgressChanged, Action<string> onError);

	}
}
