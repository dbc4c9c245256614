/*
 * Base for Antigua-family enumerators. Device lists are rebuilt from the HID device cache on every
 * access and split into application and bootloader entities by the two type parameters. One
 * HidDeviceManager is created per enumerator for derived classes to share.
 */
using System.Linq;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Module.HidDevices.Core;
using CyvaVan.Module.HidDevices.Models;
using HumanInterfaceDevice;

namespace CyvaVan.Module.HidDevices.BarbudaAntigua {
    public class BarbudaAntiguaDeviceEnumeratorBase<TDeviceEntity, TBootloaderEntity> {
        private const double ForceCacheLengthSeconds = 30;

        protected readonly HidDeviceManager hidDeviceManager = new HidDeviceManager();
        private readonly HidDevicesCache hidDevicesCache;

        protected BarbudaAntiguaDeviceEnumeratorBase(HidDevicesCache hidDevicesCache) {
            this.hidDevicesCache = hidDevicesCache;
        }

        public int DevicesCount => ApplicationDevices.Length;
        public int BootloaderDevicesCount => BootloaderDevices.Length;

        protected BaseBarbudaAntiguaDeviceEntity[] ApplicationDevices => GetDevicesOfType<TDeviceEntity>();
        protected BaseBarbudaAntiguaDeviceEntity[] BootloaderDevices => GetDevicesOfType<TBootloaderEntity>();

        /// <summary>
        /// After a device enters its bootloader, this passes the 30-second window to
        /// ForceCacheUpdate.
        /// </summary>
        public void OnEnterBootloader() {
            hidDevicesCache.ForceCacheUpdate(ForceCacheLengthSeconds);
        }

        private BaseBarbudaAntiguaDeviceEntity[] GetDevicesOfType<T>() {
            // Each cached device goes through DeviceFactory; only BaseBarbudaAntiguaDeviceEntity
            // results that are also of type T are kept.
            return hidDevicesCache.GetCachedDevices().Select(d => DeviceFactory.DeviceEntityFromDevice(d)).OfType<BaseBarbudaAntiguaDeviceEntity>().Where(d => d is T)
                .ToArray();
        }
    }
}
