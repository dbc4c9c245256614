/*
 * Provides one shared token parser for Barbuda device paths. Unlike the Antigua parser, its type
 * set also covers the fan, temperature and voltage index enums. This lets callers combine a fan
 * index and a controller type into one token.
 */
using System;

using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua;

namespace CyvaVan.Common.Shared.DataSerialization.Barbuda
{
    public class BarbudaPathTokenParser : BaseDevicePathTokenParser
    {
        private static Type[] allTypes;

        public static BarbudaPathTokenParser Instance { get; private set; }

        static BarbudaPathTokenParser()
        {
            allTypes = new[] { typeof(BarbudaSensorType), 
                               typeof(BarbudaControllerType), 
                               typeof(BarbudaFanIndexType), 
                               typeof(BarbudaTempIndexType), 
                               typeof(BarbudaVoltageIndexType), 
                               typeof(BarbudaLedStripIndexType), 
                               typeof(BarbudaAntiguaFirmwareUpdateProgressType),
                               typeof(BarbudaLedGroupIndexType),
                             };

            // Must follow the array assignment, because the private constructor hands allTypes to
            // the base; creating the instance first would pass null.
            Instance = new BarbudaPathTokenParser();
        }

        private BarbudaPathTokenParser()
            : base(allTypes)
        {
        }
    }
}
