/*
 * Holds the one parser for DRAM timing paths; with a single enum type, a token's code is the
 * timing value's position in sorted order plus one, or zero when absent.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.Dram;

namespace CyvaVan.Common.Shared.DataSerialization.Dram
{
    public class DramTimingsPathTokenParser : BaseDevicePathTokenParser
    {
        private static readonly Type[] allTypes =
        {
            typeof(DramTimingsType),
        };

        static DramTimingsPathTokenParser()
        {
            Instance = new DramTimingsPathTokenParser();
        }

        private DramTimingsPathTokenParser()
            : base(allTypes)
        {
        }

        public static DramTimingsPathTokenParser Instance { get; private set; }
    }
}
