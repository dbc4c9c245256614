/*
 * Holds the one parser for the liquid cooler paths that AsetekCommunicationDataHelper builds,
 * encoding sensor type, then controller type; asking GetEnumValue for any other enum type returns
 * that type's default.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;

namespace CyvaVan.Common.Shared.DataSerialization.ValvoNia
{
    public class ValvoNiaPathTokenParser : BaseDevicePathTokenParser
    {
        private static readonly Type[] allTypes =
        {
            typeof(ValvoNiaSensorType),
            typeof(ValvoNiaControllerType),
        };

        static ValvoNiaPathTokenParser()
        {
            Instance = new ValvoNiaPathTokenParser();
        }

        private ValvoNiaPathTokenParser()
            : base(allTypes)
        {
        }

        public static ValvoNiaPathTokenParser Instance { get; private set; }
    }
}
