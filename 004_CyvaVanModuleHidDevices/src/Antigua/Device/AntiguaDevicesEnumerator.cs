/*
 * Lists Antigua application and bootloader HID devices from the shared cache and opens one by its
 * position in the current list. Each opened device is wrapped in a BarbudaAntiguaHidDevice that
 * shares this enumerator's HidDeviceManager.
 */
using CyvaVan.Module.HidDevices.Antigua.Interface;
using CyvaVan.Module.HidDevices.Antigua.Mocks;
using CyvaVan.Module.HidDevices.BarbudaAntigua;
using CyvaVan.Module.HidDevices.Core;
using CyvaVan.Module.HidDevices.Models;

namespace CyvaVan.Module.HidDevices.Antigua.Device {
    public class AntiguaDevicesEnumerator : BarbudaAntiguaDeviceEnumeratorBase<AntiguaDeviceEntity, AntiguaBootloaderDeviceEntity>, IAntiguaDevicesEnumerator {
        public AntiguaDevicesEnumerator(HidDevicesCache hidDevicesCache) : base(hidDevicesCache) { }

        /// <summary>
        /// The index points into a list rebuilt from the cache on every access, so it should come
        /// from a DevicesCount read just before; an index out of range throws
        /// IndexOutOfRangeException.
        /// </summary>
        public IAntiguaDevice OpenAntiguaDevice(int index) {
            var entity = ApplicationDevices[index];
            var hidDevice = new BarbudaAntiguaHidDevice(entity, hidDeviceManager);
            return new AntiguaDevice(hidDevice, this);
        }

        public IAntiguaBootloaderDevice OpenAntiguaBootloaderDevice(int index) {
            var hidDevice = new BarbudaAntiguaHidDevice(BootloaderDevices[index], hidDeviceManager);
            return new AntiguaBootloaderDevice(hidDevice);
        }
    }
}
