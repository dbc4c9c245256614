/*
 * Holds the one parser for the Pro liquid cooler paths; AsetekProCommunicationDataHelper builds
 * its tokens from a command type alone, so the sensor type and fan number digits stay zero there.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;

namespace CyvaVan.Common.Shared.DataSerialization.ValvoNia
{
    public class ValvoNiaProPathTokenParser : BaseDevicePathTokenParser
    {
        private static readonly Type[] allTypes =
        {
            typeof(ValvoNiaProSensorType),
            typeof(ValvoNiaProCommandType),
            typeof(ValvoNiaProFanNumber),
        };

        static ValvoNiaProPathTokenParser()
        {
            Instance = new ValvoNiaProPathTokenParser();
        }

        private ValvoNiaProPathTokenParser()
            : base(allTypes)
        {
        }

        public static ValvoNiaProPathTokenParser Instance { get; private set; }
    }
}
