/*
 * Enumerates bridge devices under vendor 1b1c for each listed product ID and returns one object
 * per attached serial. The object is created on first sight and reused afterwards, so state such
 * as the cached model stays with the supply. Unplugged supplies are left out of the result but
 * kept in the dictionary, so a replugged supply gets its old object back.
 */
using System.Collections.Generic;
using System.Linq;
using SIUSBXpWrapper;

namespace CyvaVan.Devices.Zalvivo.Factories
{
    /// <summary>
    /// The supplies attached through the USB bridge, one object per bridge serial number.
    /// </summary>
    public class ZalvivoDeviceFactory : IZalvivoFactory
    {
        private static readonly string[] Pids = { "1c00", "1c02", "1c0e", "1c0f", "1c10", "1c11" };

        private readonly Dictionary<string, ZalvivoDevice> devices = new Dictionary<string, ZalvivoDevice>();

        public IEnumerable<ZalvivoDevice> GetDevices()
        {
            List<SI_DeviceInfo> attached = Pids.SelectMany(pid => SI_Devices.GetDevices("1b1c", pid)).ToList();
            // The lock lets concurrent callers share the dictionary without racing on the add.
            lock (this.devices)
            {
                foreach (SI_DeviceInfo info in attached.Where(info => !this.devices.ContainsKey(info.Serial)))
                {
                    this.devices[info.Serial] = new ZalvivoBridgeDevice(info);
                }

                return attached.Select(info => this.devices[info.Serial]).ToArray();
            }
        }
    }
}
