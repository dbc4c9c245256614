/*
 * Holds the one parser for Coolit path tokens, packing sensor type, controller type, sensor
 * address and firmware update progress type into one code in that order; the private constructor
 * keeps it the only instance.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.Coolit;

namespace CyvaVan.Common.Shared.DataSerialization.Coolit
{
    public class CoolitPathTokenParser : BaseDevicePathTokenParser
    {
        private static readonly Type[] allTypes =
        {
            typeof(CoolitSensorType),
            typeof(CoolitControllerType),
            typeof(CoolitSensorAddress),
            typeof(CoolitFirmwareUpdateProgressType),
        };

        static CoolitPathTokenParser()
        {
            Instance = new CoolitPathTokenParser();
        }

        private CoolitPathTokenParser()
            : base(allTypes)
        {
        }

        public static CoolitPathTokenParser Instance { get; private set; }
    }
}
