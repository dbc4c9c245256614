/*
 * Provides one shared token parser for Antigua device paths, built over the Antigua sensor,
 * controller, LED strip and LED group enums plus the shared firmware update progress enum, all
 * handed to the base parser.
 */
using System;

using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Antigua;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua;

namespace CyvaVan.Common.Shared.DataSerialization.Antigua
{
    public class AntiguaPathTokenParser : BaseDevicePathTokenParser
    {
        private static Type[] allTypes;

        public static AntiguaPathTokenParser Instance { get; private set; }

        static AntiguaPathTokenParser()
        {
            allTypes = new[] { typeof(AntiguaSensorType), typeof(AntiguaControllerType), 
                               typeof(AntiguaLedStripIndexType), typeof(BarbudaAntiguaFirmwareUpdateProgressType),
                               typeof(AntiguaLedGroupIndexType)
                                   };

            // Must come after allTypes is filled, because the private constructor passes that
            // array to the base.
            Instance = new AntiguaPathTokenParser();
        }

        private AntiguaPathTokenParser()
            : base(allTypes)
        {
        }
    }
}
