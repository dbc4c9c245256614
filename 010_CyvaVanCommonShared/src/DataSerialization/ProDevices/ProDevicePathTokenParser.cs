/*
 * Holds the one parser for pro device path tokens, which ProDevicesComponent uses to read the
 * temperature index of incoming data. It packs eight enum types, from sensor type through firmware
 * update progress type, and each type's digit is weighted by the product of the value counts plus
 * one of the types before it.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;

namespace CyvaVan.Common.Shared.DataSerialization.ProDevices
{
    public class ProDevicePathTokenParser : BaseDevicePathTokenParser
    {
        private static readonly Type[] allTypes =
        {
            typeof(ProDeviceSensorType),
            typeof(ProDeviceControllerType),
            typeof(ProDeviceFanIndexType),
            typeof(ProDeviceTempIndexType),
            typeof(ProDeviceVoltageIndexType),
            typeof(ProDeviceLedStripIndexType),
            typeof(ProDeviceLedGroupIndexType),
            typeof(ProDeviceFirmwareUpdateProgressType),
        };

        static ProDevicePathTokenParser()
        {
            Instance = new ProDevicePathTokenParser();
        }

        private ProDevicePathTokenParser()
            : base(allTypes)
        {
        }

        public static ProDevicePathTokenParser Instance { get; private set; }
    }
}
