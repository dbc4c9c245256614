/*
 * Counts connected Antigua devices and bootloader-mode devices separately, and opens either kind
 * by index.
 */
namespace CyvaVan.Module.HidDevices.Antigua.Interface
{
	internal interface IAntiguaDevicesEnumerator
	{
		int DevicesCount { get; }

		int BootloaderDevicesCount { get; }

		IAntiguaDevice OpenAntiguaDevice(int index);

		IAntiguaBootloaderDevice OpenAntiguaBootloaderDevice(int index);
	}
}
