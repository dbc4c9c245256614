/*
 * Stands in for the liquid cooler component with simulated coolers kept in memory. Tests add
 * coolers of either generation. Each poll then reads every cooler into the visitor, and control
 * data, the all-LED colour and the full-fan alert are applied to the simulated state. The cooler
 * list is guarded by a lock on itself and is always copied before use. Each cooler is handled
 * under its own lock, so concurrent calls never change one cooler at the same time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Module.ValvoNia.Mocks
{
    /// <summary>
    /// Simulated liquid coolers in place of attached ones, for the service's test mode.
    /// </summary>
    public class ValvoNiaComponentMock : IValvoNiaComponent, IControlLedComponent, IControlFansComponent
    {
        /// <summary>
        /// Model ids are assigned in this order, starting again from the first on each call to
        /// AddFakeDevices.
        /// </summary>
        private static readonly string[] firstGenerationPids = { "0c02", "0c03", "0c07" };
        private static readonly string[] secondGenerationPids = { "0c08", "0c09", "0c0a" };

        /// <summary>
        /// Holds every added cooler. All access takes a lock on this list.
        /// </summary>
        private readonly List<ValvoNiaCoolerMock> coolers = new List<ValvoNiaCoolerMock>();

        /// <summary>
        /// Adds count coolers of the first generation, cycling through its models.
        /// </summary>
        public void AddFakeDevices(int count)
        {
            this.AddCoolers(firstGenerationPids, count);
        }

        /// <summary>
        /// Adds count coolers of the second generation, cycling through its models.
        /// </summary>
        public void AddFakeDevices_v2(int count)
        {
            this.AddCoolers(secondGenerationPids, count);
        }

        public Task Accept(ISensorVisitor visitor)
        {
            foreach (var cooler in this.GetCoolers())
            {
                DeviceCommunicationData[] readings;
                // Only the read holds the cooler lock. The visitor runs after it is released.
                lock (cooler)
                {
                    readings = cooler.Read();
                }

                visitor.Visit(readings);
            }

            return CompletedTask.Empty;
        }

        /// <summary>
        /// Data for a cooler that is not simulated is dropped.
        /// </summary>
        public Task ProcessControlData(DeviceCommunicationData data)
        {
            // A cooler is found by comparing its Instance with the device info of the data.
            var cooler = this.GetCoolers().FirstOrDefault(c => c.Instance == data.DeviceInfo);
            if (cooler != null)
            {
                lock (cooler)
                {
                    cooler.Process(data);
                }
            }

            return CompletedTask.Empty;
        }

        public Task SetAllLeds(IReadableSettings settings, RgbColor color)
        {
            foreach (var cooler in this.GetCoolers())
            {
                lock (cooler)
                {
                    // Every cooler gets the same colour. The settings argument is not used here.
                    cooler.SetLedColor(color);
                }
            }

            return CompletedTask.Empty;
        }

        public Task SetAllFans100Percents()
        {
            foreach (var cooler in this.GetCoolers())
            {
                lock (cooler)
                {
                    // Sets the simulated fan to its maximum RPM. No restore call is implemented,
                    // so the fan stays there until a new fan mode or RPM request arrives.
                    cooler.SetFanMode(ValvoNiaFanMode.Max);
                }
            }

            return CompletedTask.Empty;
        }

        private void AddCoolers(string[] pids, int count)
        {
            lock (this.coolers)
            {
                for (int i = 0; i < count; i++)
                {
                    // The model comes from i, but the serial comes from the total count. For
                    // example, AddFakeDevices(2) followed by AddFakeDevices_v2(4) gives
                    // 0c02/mock0, 0c03/mock1, 0c08/mock2, 0c09/mock3, 0c0a/mock4 and 0c08/mock5.
                    this.coolers.Add(new ValvoNiaCoolerMock(pids[i % pids.Length], "mock" + this.coolers.Count));
                }
            }
        }

        private List<ValvoNiaCoolerMock> GetCoolers()
        {
            lock (this.coolers)
            {
                // The copy lets callers lock each cooler without holding the list lock.
                return this.coolers.ToList();
            }
        }
    }
}
