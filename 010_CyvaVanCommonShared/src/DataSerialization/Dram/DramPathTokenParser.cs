/*
 * Holds the one parser for DRAM path tokens, encoding sensor, controller and LED types in that
 * order; reordering the array would change the code every path gets.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.Dram;

namespace CyvaVan.Common.Shared.DataSerialization.Dram
{
    public class DramPathTokenParser : BaseDevicePathTokenParser
    {
        private static readonly Type[] allTypes =
        {
            typeof(DramSensorType),
            typeof(DramControllerType),
            typeof(DramLedType),
        };

        static DramPathTokenParser()
        {
            Instance = new DramPathTokenParser();
        }

        private DramPathTokenParser()
            : base(allTypes)
        {
        }

        public static DramPathTokenParser Instance { get; private set; }
    }
}
