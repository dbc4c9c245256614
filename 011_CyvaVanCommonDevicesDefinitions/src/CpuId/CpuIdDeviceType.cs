namespace CyvaVan.Common.DevicesDefinitions.CpuId
{
    /// <summary>
    /// Describes available types of CPU ID devices
    /// </summary>
    public enum CpuIdDeviceType
    {
        /// <summary>
        /// Not supported device - stub.
        /// </summary>
        Unsupported = 0,

        /// <summary>
        /// CPU processor default sensors: temperature, load, voltage
        /// </summary>
        Processor = 0x04,

        /// <summary>
        /// Drive default sensors: temperature
        /// </summary>
        Drive = 0x10,

        /// <summary>
        /// GPU default sensors: temperature, fan
        /// </summary>
        DisplayAdapter = 0x20,

        /// <summary>
        /// MainBoard default sensors: temperature, fan
        /// </summary>
        MainBoard = 0x0400,

        /// <summary>
        /// Dynamic memory module default sensors: temperature, load
        /// </summary>
        MemoryModule = 0x0800,

        Undefined = Unsupported,

        GpuDisplayAdapter = DisplayAdapter,
    }
}
