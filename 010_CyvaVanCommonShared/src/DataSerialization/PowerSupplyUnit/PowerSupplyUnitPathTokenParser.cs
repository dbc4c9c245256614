/*
 * Holds the one parser for power supply unit path tokens, packing sensor type, controller type and
 * page address; if the sensor type had 3 values, the controller digit would be multiplied by 4.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.PowerSupplyUnit;

namespace CyvaVan.Common.Shared.DataSerialization.PowerSupplyUnit
{
    public class PowerSupplyUnitPathTokenParser : BaseDevicePathTokenParser
    {
        private static readonly Type[] allTypes =
        {
            typeof(PowerSupplyUnitSensorType),
            typeof(PowerSupplyUnitControllerType),
            typeof(PowerSupplyUnitPageAddress),
        };

        static PowerSupplyUnitPathTokenParser()
        {
            Instance = new PowerSupplyUnitPathTokenParser();
        }

        private PowerSupplyUnitPathTokenParser()
            : base(allTypes)
        {
        }

        public static PowerSupplyUnitPathTokenParser Instance { get; private set; }
    }
}
