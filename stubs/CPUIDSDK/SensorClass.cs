// Stands in for the sensor class constants of the CPU sensor vendor's SDK.
namespace CpuIdWrapper.CPUID
{
    /// <summary>
    /// The kinds of sensor the SDK reads; callers pass them to it as int.
    /// </summary>
    public enum SensorClass
    {
        wscSensorClassVoltage = 1,
        wscSensorClassTemperature,
        wscSensorClassFan,
        wscSensorClassPower,
        wscSensorClassLoad,
    }
}
