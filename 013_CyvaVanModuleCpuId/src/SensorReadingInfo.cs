namespace CyvaVan.Module.CpuId
{
    /// <summary>
    /// One reading of a sensor as the SDK gives it; the strategies may rename it.
    /// </summary>
    public class SensorReadingInfo
    {
        public SensorReadingInfo(int sensorClass, int sensorIndex, string name, float value)
        {
            this.Class = sensorClass;
            this.Name = name;
            this.Value = value;
        }

        /// <summary>
        /// The SDK's sensor class (CpuIdWrapper.CPUID.SensorClass).
        /// </summary>
        public int Class { get; private set; }

        public string Name { get; set; }

        public float Value { get; private set; }
    }
}
