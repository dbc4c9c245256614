/*
 * Holds the one parser for Robbins power supply paths; its only enum type is the sensor type, so
 * the code is that value's sorted position plus one.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.Robbins;

namespace CyvaVan.Common.Shared.DataSerialization.Robbins
{
    public class RobbinsPsuPathTokenParser : BaseDevicePathTokenParser
    {
        private static readonly Type[] allTypes =
        {
            typeof(RobbinsPsuSensorType),
        };

        static RobbinsPsuPathTokenParser()
        {
            Instance = new RobbinsPsuPathTokenParser();
        }

        private RobbinsPsuPathTokenParser()
            : base(allTypes)
        {
        }

        public static RobbinsPsuPathTokenParser Instance { get; private set; }
    }
}
