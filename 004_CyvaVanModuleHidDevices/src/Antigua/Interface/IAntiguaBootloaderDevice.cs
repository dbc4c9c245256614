/*
 * Describes an Antigua device in bootloader mode: its serial, its bootloader version, and an
 * awaitable firmware update that reports progress and errors through callbacks.
 */
using CyvaVan.Common.Shared.Utils;
using System;
using System.Threading.Tasks;

namespace CyvaVan.Module.HidDevices.Antigua.Interface
{
	public interface IAntiguaBootloaderDevice : IDisposable
	{
		string Serial { get; }

		string BootloaderVersion { get; }

		Task RunFirmwareUpdate(string fileName, Action<int> onProgressChanged, Action<string> onError);
	}
}
