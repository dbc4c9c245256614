// Stands in for the CPU sensor vendor's SDK wrapper: its library is not here, so Init finds no SDK and Sdk stays null.

/// <summary>
/// The calls the program makes on the SDK: hardware devices and their sensors, memory modules,
/// memory timings and the system management bus. A value the SDK cannot tell is given as
/// F_UNDEFINED_VALUE or I_UNDEFINED_VALUE.
/// </summary>
public abstract class CPUIDSDK
{
    public const float F_UNDEFINED_VALUE = -1f;
    public const int I_UNDEFINED_VALUE = -1;

    /// <summary>
    /// The loaded SDK, or null when there is none; every caller checks for null.
    /// </summary>
    public static CPUIDSDK Sdk { get; protected set; }

    /// <summary>
    /// Loads the vendor's library and sets Sdk. The library is absent on this host, so Sdk stays
    /// null.
    /// </summary>
    public static void Init()
    {
    }

    public bool IS_F_DEFINED(float value)
    {
        return value != F_UNDEFINED_VALUE;
    }

    public bool IS_I_DEFINED(int value)
    {
        return value != I_UNDEFINED_VALUE;
    }

    public abstract int GetNumberOfDevices();

    /// <summary>
    /// The device's class: 0x04 processor, 0x10 drive, 0x20 display adapter, 0x400 main board,
    /// 0x800 memory module.
    /// </summary>
    public abstract int GetDeviceClass(int deviceIndex);

    public abstract string GetDeviceName(int deviceIndex);

    public abstract int GetNumberOfSensors(int deviceIndex, int sensorClass);

    public abstract bool GetSensorInfos(int deviceIndex, int sensorIndex, int sensorClass, ref int instance, ref string name, ref int keepsLimits, ref float percentValue, ref float value, ref float minValue);

    public abstract int GetNumberOfSPDModules();

    public abstract string GetSPDModulePartNumber(int moduleIndex);

    public abstract string GetSPDModuleManufacturer(int moduleIndex);

    public abstract string GetSPDModuleSerialNumber(int moduleIndex);

    public abstract void GetMemorySlotsConfig(ref int value1, ref int value2, ref int value3, ref int value4);

    public abstract string GetSouthBridgeModel();

    public abstract string GetNorthBridgeModel();

    public abstract float GetMemoryClockFrequency();

    public abstract float GetMemoryCASLatency();

    public abstract int GetMemoryRAStoCASDelay();

    public abstract int GetMemoryRASPrecharge();

    public abstract int GetMemoryTRAS();

    public abstract int GetMemoryCommandRate();

    public abstract bool ReadSMBus(int controller, int address, uint register, ref byte value);

    public abstract bool WriteSMBus(int controller, int address, uint register, byte value);

    /// <summary>
    /// Writes register/value pairs in one transaction.
    /// </summary>
    public abstract bool WriteSMBusMixedBytes(int controller, int address, byte[] registerValuePairs);
}
