/*
 * Opens Barbuda devices from the application and bootloader entity lists held by the base
 * enumerator. Each chosen entity is wrapped in a BarbudaAntiguaHidDevice that shares the base
 * hidDeviceManager.
 */
namespace CyvaVan.Module.HidDevices.Barbuda.Device
{
    using Core;
    using HidDevices.BarbudaAntigua;
    using Interface;
    using Models;

    public class BarbudaDevicesEnumerator : BarbudaAntiguaDeviceEnumeratorBase<BarbudaDeviceEntity, BarbudaBootloaderDeviceEntity>, IBarbudaDevicesEnumerator
    {
        public BarbudaDevicesEnumerator(HidDevicesCache hidDevicesCache) : base(hidDevicesCache)
        {
        }

        public IBarbudaDevice OpenBarbudaDevice(int index)
        {
            var deviceEntity = ApplicationDevices[index];
            // The application device also receives this enumerator, unlike the bootloader device.
            return new BarbudaDevice(new BarbudaAntiguaHidDevice(deviceEntity, hidDeviceManager), this);
        }

        public IBarbudaBootloaderDevice OpenBarbudaBootloaderDevice(int index)
        {
            return new BarbudaBootloaderDevice(new BarbudaAntiguaHidDevice(BootloaderDevices[index], hidDeviceManager));
        }
    }
}
