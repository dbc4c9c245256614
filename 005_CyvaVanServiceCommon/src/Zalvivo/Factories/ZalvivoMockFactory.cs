/*
 * Supplies simulated power supplies to code that expects an IZalvivoFactory. Devices are added
 * through the shared EnumeratorInstance, and every GetDevices call returns a snapshot of the
 * devices added so far.
 */
using System.Collections.Generic;

namespace CyvaVan.Devices.Zalvivo.Factories
{
    /// <summary>
    /// Simulated power supplies, added through EnumeratorInstance.
    /// </summary>
    public class ZalvivoMockFactory : IZalvivoFactory
    {
        /// <summary>
        /// One enumerator per factory, created with it. Tests add devices here, and the factory's
        /// GetDevices reads from it.
        /// </summary>
        public ZalvivoMockEnumerator EnumeratorInstance { get; } = new ZalvivoMockEnumerator();

        public IEnumerable<ZalvivoDevice> GetDevices()
        {
            return this.EnumeratorInstance.GetDevices();
        }
    }

    public class ZalvivoMockEnumerator
    {
        private static readonly string[] Pids = { "1c02", "1c0e", "1c0f", "1c10", "1c11" };

        private readonly List<ZalvivoDevice> devices = new List<ZalvivoDevice>();

        /// <summary>
        /// Adds count supplies, cycling through the models.
        /// </summary>
        public void AddZalvivoDevices(int count)
        {
            lock (this.devices)
            {
                for (int i = 0; i < count; i++)
                {
                    // The list's current count chooses the model, the serial and the last
                    // argument, so numbering continues across calls. For example, the sixth device
                    // ever added gets Pids[0] again, "mock5" and 650.
                    this.devices.Add(new ZalvivoDeviceMock(Pids[this.devices.Count % Pids.Length], "mock" + this.devices.Count, 150 + (100 * this.devices.Count)));
                }
            }
        }

        public IEnumerable<ZalvivoDevice> GetDevices()
        {
            lock (this.devices)
            {
                // The copy lets callers enumerate without holding the lock while more devices are
                // added.
                return this.devices.ToArray();
            }
        }
    }
}
