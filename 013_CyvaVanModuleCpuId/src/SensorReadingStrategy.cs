using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using CpuIdWrapper.CPUID;

using CyvaVan.Common.DevicesDefinitions.CpuId;

/// <summary>
/// A source of CPU information
/// </summary>
namespace CyvaVan.Module.CpuId
{
    /// <summary>
    /// A strategy that defines how we read and post-process a certain type of sensor group
    /// </summary>
    public class SensorReadingStrategy
    {
        #region Constants

        /// <summary>
        /// Common names for sensors
        /// </summary>
        public const string SensorNameTemperature = "Temp";
        public const string SensorNameFan = "Fan";
        public const string SensorNameVBat = "VBat";
        public const string SensorNameVCore = "VCPU";
        public const string SensorNameCore = "Core";
        public const string SensorNameTotal = "Load";
        public const string SensorNameCpuLoad = "CPU";
        public const string SensorNamePackage = "Package";

        #endregion

        /// <summary>
        /// A mapping table from CPUID sensor classes to our public sensor types
        /// </summary>
        private static Dictionary<int, CpuIdDeviceSensorType> sensorTypes = new Dictionary<int, CpuIdDeviceSensorType>()
        {
            { (int)SensorClass.wscSensorClassFan, CpuIdDeviceSensorType.Fan },
            { (int)SensorClass.wscSensorClassVoltage, CpuIdDeviceSensorType.Voltage },
            { (int)SensorClass.wscSensorClassTemperature, CpuIdDeviceSensorType.Temperature },
            { (int)SensorClass.wscSensorClassPower, CpuIdDeviceSensorType.Power },
            { (int)SensorClass.wscSensorClassLoad, CpuIdDeviceSensorType.Load },
        };

        /// <summary>
        /// Gets CPUID sensor wrapper
        /// </summary>
        protected CPUIDSDK Sdk { get; private set; }

        /// <summary>
        /// Gets CPUID sensor index
        /// </summary>
        protected int DeviceIndex { get; private set; }

        /// <summary>
        /// Initializes critical backing properties
        /// </summary>
        /// <param name="sdk">A CPUID SDK instance</param>
        /// <param name="deviceIndex">A device index</param>
        public void Initialize(CPUIDSDK sdk, int deviceIndex)
        {
            // This must be called before CollectData. Sdk is otherwise null and the first SDK call
            // would throw.
            Sdk = sdk;
            DeviceIndex = deviceIndex;
        }

        /// <summary>
        /// Collects all sensors data (including the post-processing) and then invokes an action for each sensor
        /// </summary>
        /// <param name="sensorDataHandler">An action to store sensor value</param>
        public void CollectData(Action<CpuIdDeviceType, CpuIdDeviceSensorType, string, float> sensorDataHandler)
        {
            // collect sensors of this device by consequent CPUID sensor classes
            foreach (SensorReadingInfo sensorInfo in CollectSensors())
            {
                // Throws KeyNotFoundException if a strategy yields a sensor class that is missing
                // from the sensorTypes table. Any class added to SensorClasses needs a mapping
                // here first.
                sensorDataHandler(DeviceType, sensorTypes[sensorInfo.Class], sensorInfo.Name, sensorInfo.Value);
            }

            // Runs after every standard sensor has been handed on, so readings added by a subclass
            // always come last.
            InternalCollectData(sensorDataHandler);
        }

        /// <summary>
        /// Collects a list of sensors
        /// </summary>
        protected List<SensorReadingInfo> CollectSensors()
        {
            // The result always holds only sensors that were accepted. The list is empty, never
            // null, when a device has no sensors.
            List<SensorReadingInfo> outputSensors = new List<SensorReadingInfo>();

            // collect sensors by classes
            foreach (int sensorClass in SensorClasses)
            {
                List<SensorReadingInfo> classSensors = new List<SensorReadingInfo>();

                // ask a number of sensors of this class
                var numberOfSensors = Sdk.GetNumberOfSensors(DeviceIndex, sensorClass);

                // then read each sensor
                for (int sensorIndex = 0; sensorIndex < numberOfSensors; sensorIndex++)
                {
                    var sensorInfo = ReadSensorInfo(sensorIndex, sensorClass);

                    // Unreadable sensors (null) are skipped. The index still advances, so numbered
                    // names can leave gaps. For example, if sensor 1 of 3 fails, the rest become
                    // "#1" and "#3".
                    if (sensorInfo != null && PostProcessSensor(sensorIndex, numberOfSensors, sensorInfo))
                    {
                        classSensors.Add(sensorInfo);
                    }
                }

                // Runs after the whole class has been read. A subclass can therefore renumber or
                // drop sensors using the full set of the class, which PostProcessSensor cannot
                // see.
                classSensors = PostProcessClassSensors(sensorClass, classSensors);

                // Classes are appended in the order SensorClasses yields them, which sets the
                // order in which readings reach the handler.
                outputSensors.AddRange(classSensors);
            }

            // then post-process all of them together
            return PostProcessSensors(outputSensors);
        }

        /// <summary>
        /// Reads a sensor info
        /// </summary>
        /// <param name="sensorIndex">A sensor index within its class</param>
        /// <param name="sensorClass">A sensor class</param>
        protected SensorReadingInfo ReadSensorInfo(int sensorIndex, int sensorClass)
        {
            float value = 0, minValue = 0;
            int instance = 0;
            string rawName = string.Empty;
            float percentValue = 0;
            int keepsLimits = 0;

            if (Sdk.GetSensorInfos(DeviceIndex, sensorIndex, sensorClass, ref instance, ref rawName, ref keepsLimits, ref percentValue, ref value, ref minValue))
            {
                // Only the SDK's percent value is passed on as the reading. The value, minimum
                // value, instance and limit outputs are read and then ignored.
                return new SensorReadingInfo(sensorClass, sensorIndex, rawName, percentValue);
            }

            return null;
        }

        /// <summary>
        /// Gets an order of CPUID sensor classes to read in
        /// </summary>
        virtual protected IEnumerable<int> SensorClasses
        {
            // An empty sequence means the base strategy reads no sensors. Subclasses must override
            // this to produce any output.
            get { yield break; }
        }

        /// <summary>
        /// Gets this strategy device type
        /// </summary>
        virtual protected CpuIdDeviceType DeviceType
        {
            // The base strategy reports Undefined. Readings from Empty carry no device type.
            get { return CpuIdDeviceType.Undefined; }
        }

        /// <summary>
        /// Post-processes a sensor info
        /// </summary>
        /// <param name="sensorIndex">A sensor index</param>
        /// <param name="sensorsTotal">A number of read sensors</param>
        /// <param name="sensorInfo">A sensor info</param>
        /// <returns>The strategy rules say whether do include this sensor or not</returns>
        virtual protected bool PostProcessSensor(int sensorIndex, int sensorsTotal, SensorReadingInfo sensorInfo)
        {
            // make sure fan names are distinct: so fan #1, #2, etc.
            if (sensorInfo.Class == (int)SensorClass.wscSensorClassFan)
            {
                // The raw SDK name is replaced, so sensors of the same class get distinct names.
                // Each number is the sensor's index within its class on this device.
                sensorInfo.Name = BuildNumberedName(SensorNameFan, sensorIndex, sensorsTotal);
            }
            else if (sensorInfo.Class == (int)SensorClass.wscSensorClassTemperature)
            {
                sensorInfo.Name = BuildNumberedName(SensorNameTemperature, sensorIndex, sensorsTotal);
            }

            // The base rules only rename sensors and never exclude one.
            return true;
        }

        /// <summary>
        /// Post-processes a list of class-sensors
        /// </summary>
        /// <param name="sensorClass">A sensor class</param>
        /// <param name="sensors">A list of read sensor infos</param>
        /// <returns>A list of post-processed sensors</returns>
        virtual protected List<SensorReadingInfo> PostProcessClassSensors(int sensorClass, List<SensorReadingInfo> sensors)
        {
            return sensors;
        }

        /// <summary>
        /// Post-processes a list of all sensors
        /// </summary>
        /// <param name="sensors">A list of read sensor infos</param>
        /// <returns>A list of post-processed sensors</returns>
        virtual protected List<SensorReadingInfo> PostProcessSensors(List<SensorReadingInfo> sensors)
        {
            return sensors;
        }

        /// <summary>
        /// Allows to collect some not-typical readings
        /// </summary>
        /// <param name="sensorDataHandler">An action to store sensor value</param>
        virtual protected void InternalCollectData(Action<CpuIdDeviceType, CpuIdDeviceSensorType, string, float> sensorDataHandler)
        {
        }

        /// <summary>
        /// Makes a "Fan #2" name
        /// </summary>
        /// <param name="startName">Starting name, like "Fan"</param>
        /// <param name="sensorIndex">A sensor index within its class</param>
        /// <param name="sensorsTotal">A total number of sensors of this class</param>
        protected string BuildNumberedName(string startName, int sensorIndex, int sensorsTotal)
        {
            // Numbering is one-based: index 0 gives "Fan #1". sensorsTotal does not affect the
            // result.
            return startName + " #" + (sensorIndex + 1);
        }

        #region Strategy types

        /// <summary>
        /// A default strategy
        /// </summary>
        public static readonly SensorReadingStrategy Empty = new SensorReadingStrategy();

        /// <summary>
        /// A strategy for MainBoard
        /// </summary>
        public static readonly SensorReadingStrategy MainBoard = new MainBoardStrategy();

        /// <summary>
        /// A strategy for Processor
        /// </summary>
        public static readonly SensorReadingStrategy Processor = new ProcessorStrategy();

        /// <summary>
        /// A strategy for Drive
        /// </summary>
        public static readonly SensorReadingStrategy Drive = new DriveStrategy();

        /// <summary>
        /// A strategy for MemoryModule
        /// </summary>
        public static readonly SensorReadingStrategy MemoryModule = new MemoryModuleStrategy();

        /// <summary>
        /// A strategy for DisplayAdapter
        /// </summary>
        public static readonly SensorReadingStrategy DisplayAdapter = new DisplayAdapterStrategy();

        /// <summary>
        /// A strategy for Processor
        /// </summary>
        private class ProcessorStrategy : SensorReadingStrategy
        {
            /// <summary>
            /// Gets an order of CPUID sensor classes to read in
            /// </summary>
            override protected IEnumerable<int> SensorClasses
            {
                get
                {
                    yield return (int)SensorClass.wscSensorClassTemperature;
                    yield return (int)SensorClass.wscSensorClassLoad;
                }
            }

            /// <summary>
            /// Gets this strategy device type
            /// </summary>
            override protected CpuIdDeviceType DeviceType
            {
                get { return CpuIdDeviceType.Processor; }
            }

            /// <summary>
            /// Post-processes a sensor info
            /// </summary>
            /// <param name="sensorIndex">A sensor index</param>
            /// <param name="sensorsTotal">A number of read sensors</param>
            /// <param name="sensorInfo">A sensor info</param>
            /// <returns>The strategy rules say whether do include this sensor or not</returns>
            override protected bool PostProcessSensor(int sensorIndex, int sensorsTotal, SensorReadingInfo sensorInfo)
            {
                // Runs before the class checks below, so a load sensor named "Processor" is
                // renamed to "Load" and is not dropped by the "CPU" prefix filter.
                if (sensorInfo.Name == "UC" || sensorInfo.Name == "Processor")
                {
                    // this name is CPUID name for loads
                    sensorInfo.Name = SensorNameTotal;
                }

                if (sensorInfo.Class == (int)SensorClass.wscSensorClassTemperature)
                {
                    // The name given here is provisional. PostProcessClassSensors renumbers all
                    // "Core" temperatures after the class has been read.
                    if (sensorInfo.Name.StartsWith("Core"))
                    {
                        // for core sensors: CPU\CPUID Temperatures
                        sensorInfo.Name = BuildNumberedName("Core", sensorIndex, sensorsTotal);
                    }
                }

                if (sensorInfo.Class == (int)SensorClass.wscSensorClassLoad)
                {
                    // The prefix test is case-sensitive and ordinal under the current culture
                    // rules of StartsWith(string). Load sensors whose names start with "CPU" are
                    // excluded, and the remaining load sensors keep their names.
                    if (sensorInfo.Name.StartsWith("CPU"))
                    {
                        // for CPU load sensors: CPU\CPUID Loads
                        return false;
                    }
                }

                // This check is separate from the "Core" rename above. A name starting with both
                // prefixes is not possible, so at most one rename applies.
                if (sensorInfo.Class == (int)SensorClass.wscSensorClassTemperature && sensorInfo.Name.StartsWith("Package"))
                {
                    sensorInfo.Name = BuildNumberedName("Package", sensorIndex, sensorsTotal);
                }

                return true;
            }

            /// <summary>
            /// Post-processes a list of class-sensors
            /// </summary>
            /// <param name="sensorClass">A sensor class</param>
            /// <param name="sensors">A list of read sensor infos</param>
            /// <returns>A list of post-processed sensors</returns>
            override protected List<SensorReadingInfo> PostProcessClassSensors(int sensorClass, List<SensorReadingInfo> sensors)
            {
                // for all core sensors, regardless where they come from, renumber them in the order they follow
                if (sensorClass == (int)SensorClass.wscSensorClassTemperature)
                {
                    // The counter restarts at 0 for each call, so core numbers start at "#1" for
                    // every device.
                    int core = 0;

                    // first order them and then renumber so order of reading doesn't matter
                    foreach (var sensorInfo in sensors.Where(i => i.Name.StartsWith("Core")).OrderBy(i => i.Name.Length).ThenBy(i => i.Name))
                    {
                        // Numbering follows the sort of the names, shorter names first, not the
                        // read order. For example, "Core #1", "Core #10" and "Core #2" become
                        // "Core #1", "Core #3" and "Core #2", so single digits sort before
                        // two-digit numbers.
                        sensorInfo.Name = BuildNumberedName("Core", core++, sensors.Count);
                    }
                }

                return sensors;
            }
        }

        /// <summary>
        /// A strategy for MainBoard
        /// </summary>
        private class MainBoardStrategy : SensorReadingStrategy
        {
            /// <summary>
            /// Gets an order of CPUID sensor classes to read in
            /// </summary>
            override protected IEnumerable<int> SensorClasses
            {
                get
                {
                    yield return (int)SensorClass.wscSensorClassFan;
                    yield return (int)SensorClass.wscSensorClassTemperature;
                    yield return (int)SensorClass.wscSensorClassVoltage;
                }
            }

            /// <summary>
            /// Gets this strategy device type
            /// </summary>
            override protected CpuIdDeviceType DeviceType
            {
                get { return CpuIdDeviceType.MainBoard; }
            }

            /// <summary>
            /// Post-processes a sensor info
            /// </summary>
            /// <param name="sensorIndex">A sensor index</param>
            /// <param name="sensorsTotal">A number of read sensors</param>
            /// <param name="sensorInfo">A sensor info</param>
            /// <returns>The strategy rules say whether do include this sensor or not</returns>
            override protected bool PostProcessSensor(int sensorIndex, int sensorsTotal, SensorReadingInfo sensorInfo)
            {
                // VBat current is named VBAT in CPUID, make it VBat
                if (sensorInfo.Class == (int)SensorClass.wscSensorClassVoltage)
                {
                    // The comparison ignores case, so "VBAT", "vbat" and "VBat" all match and are
                    // normalised to one name.
                    if (StringComparer.OrdinalIgnoreCase.Equals("VBAT", sensorInfo.Name))
                    {
                        sensorInfo.Name = SensorNameVBat;
                        return true;
                    }

                    string[] voltages = { "CPU VCORE", "VCORE" };

                    var currentName = sensorInfo.Name;
                    // The lambda captures a local copy of the name, and the name must match the
                    // whole entry. "CPU VCORE" matches, but a name like "VCORE2" does not.
                    if (voltages.Any(name => StringComparer.OrdinalIgnoreCase.Equals(name, currentName)))
                    {
                        sensorInfo.Name = SensorNameVCore;
                        return true;
                    }

                    // Only the battery and core voltages are kept on the main board. Every other
                    // voltage sensor is dropped.
                    return false;
                }

                // Non-voltage classes fall back to the default fan and temperature numbering.
                return base.PostProcessSensor(sensorIndex, sensorsTotal, sensorInfo);
            }
        }

        /// <summary>
        /// A strategy for reading the drive temperature
        /// </summary>
        private class DriveStrategy : SensorReadingStrategy
        {
            /// <summary>
            /// Gets an order of CPUID sensor classes to read in
            /// </summary>
            override protected IEnumerable<int> SensorClasses
            {
                get
                {
                    yield return (int)SensorClass.wscSensorClassTemperature;
                }
            }

            /// <summary>
            /// Gets this strategy device type
            /// </summary>
            override protected CpuIdDeviceType DeviceType
            {
                get { return CpuIdDeviceType.Drive; }
            }
        }

        /// <summary>
        /// A strategy for the graphics card
        /// </summary>
        private class DisplayAdapterStrategy : SensorReadingStrategy
        {
            /// <summary>
            /// Gets an order of CPUID sensor classes to read in
            /// </summary>
            override protected IEnumerable<int> SensorClasses
            {
                get
                {
                    yield return (int)SensorClass.wscSensorClassFan;
                    yield return (int)SensorClass.wscSensorClassTemperature;
                }
            }

            /// <summary>
            /// Gets this strategy device type
            /// </summary>
            override protected CpuIdDeviceType DeviceType
            {
                get { return CpuIdDeviceType.DisplayAdapter; }
            }
        }

        /// <summary>
        /// A strategy for the memory modules
        /// </summary>
        private class MemoryModuleStrategy : SensorReadingStrategy
        {
            /// <summary>
            /// Gets an order of CPUID sensor classes to read in
            /// </summary>
            override protected IEnumerable<int> SensorClasses
            {
                get
                {
                    yield return (int)SensorClass.wscSensorClassFan;
                    yield return (int)SensorClass.wscSensorClassTemperature;
                    yield return (int)SensorClass.wscSensorClassVoltage;
                }
            }

            /// <summary>
            /// Gets this strategy device type
            /// </summary>
            override protected CpuIdDeviceType DeviceType
            {
                get { return CpuIdDeviceType.MemoryModule; }
            }
        }

        #endregion

    }
}
