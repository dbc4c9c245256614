/*
 * Reports counts of normal and bootloader-mode Barbuda devices and opens either kind by index.
 */
namespace CyvaVan.Module.HidDevices.Barbuda.Interface
{
    internal interface IBarbudaDevicesEnumerator
    {
        int DevicesCount { get; }

        int BootloaderDevicesCount { get; }

        IBarbudaDevice OpenBarbudaDevice(int index);

        IBarbudaBootloaderDevice OpenBarbudaBootloaderDevice(int index);
    }
}
