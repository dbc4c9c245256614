/*
 * Holds the one parser for CPU ID path tokens; the sensor type is the lowest digit of the code,
 * and the device type's digit is weighted by the sensor type's value count plus one.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.CpuId;

namespace CyvaVan.Common.Shared.DataSerialization.CpuId
{
    public class CpuIdDevicePathTokenParser : BaseDevicePathTokenParser
    {
        private static readonly Type[] allTypes =
        {
            typeof(CpuIdDeviceSensorType),
            typeof(CpuIdDeviceType),
        };

        static CpuIdDevicePathTokenParser()
        {
            Instance = new CpuIdDevicePathTokenParser();
        }

        private CpuIdDevicePathTokenParser()
            : base(allTypes)
        {
        }

        public static CpuIdDevicePathTokenParser Instance { get; private set; }
    }
}
