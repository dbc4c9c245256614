/*
 * DRAM timing kinds numbered 0 to 5; Frequency and Tras are aliases of DramFrequency and
 * CycleTime.
 */
namespace CyvaVan.Common.DevicesDefinitions.Dram
{
    public enum DramTimingsType
    {
        DramFrequency,
        CasLatency,
        RasToCasDelay,
        RasPrecharge,
        CycleTime,
        CommandRate,
        Frequency = DramFrequency,
        Tras = CycleTime
    }
}
