using CyvaVan.Common.DevicesDefinitions.Dram;
using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels.Sensors
{
    /// <summary>
    /// One of the memory's timings, or its frequency.
    /// </summary>
    public class DramTimingsSensorViewModel : FloatValueSensorViewModelBase
    {
        private static readonly string[] Names = { "Frequency", "CAS Latency", "RAS to CAS Delay", "RAS Precharge", "Cycle Time", "Command Rate" };

        public DramTimingsSensorViewModel(DeviceViewModelBase parent, DramTimingsType timingsType, IAppCommonServices appServices)
            : base(parent, string.Empty, Names[(int)timingsType], appServices)
        {
            this.TimingsType = timingsType;
            this.RegisterInPool();
        }

        public DramTimingsType TimingsType { get; }

        /// <summary>
        /// The timings are whole clock counts, except the CAS latency and the frequency, which can
        /// have a fraction.
        /// </summary>
        public int GetPrecision()
        {
            return this.TimingsType == DramTimingsType.CasLatency || this.TimingsType == DramTimingsType.DramFrequency ? 1 : 0;
        }
    }
}
