/*
 * Holds the one parser for Zalvivo path tokens over five enum types: sensor, controller, page, 12
 * V output index and temperature type. A path holding only some of them leaves the other digits at
 * zero.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.Zalvivo;

namespace CyvaVan.Common.Shared.DataSerialization.Zalvivo
{
    public class ZalvivoPathTokenParser : BaseDevicePathTokenParser
    {
        private static readonly Type[] allTypes =
        {
            typeof(ZalvivoSensorType),
            typeof(ZalvivoControllerType),
            typeof(ZalvivoPageType),
            typeof(ZalvivoOutput12VIndexType),
            typeof(ZalvivoTemperatureType),
        };

        static ZalvivoPathTokenParser()
        {
            Instance = new ZalvivoPathTokenParser();
        }

        private ZalvivoPathTokenParser()
            : base(allTypes)
        {
        }

        public static ZalvivoPathTokenParser Instance { get; private set; }
    }
}
