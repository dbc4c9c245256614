using System;
using System.Collections.Generic;

namespace CyvaVan.Common.DevicesDefinitions.Zalvivo
{
    /// <summary>
    /// Facts of the digital power supplies that follow from the model name they report.
    /// </summary>
    public static class ZalvivoDeviceDefinition
    {
        private static readonly Dictionary<string, int> PCIeChannels = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "AX850i", 4 },
            { "AX1000i", 6 },
            { "AX1300i", 8 },
            { "AX1500i", 10 },
            { "AX1600i", 10 },
        };

        /// <summary>
        /// The 12V PCIe outputs, each with its own over-current protection; 0 for an unknown model.
        /// </summary>
        public static int GetPCIeChannelsCount(string model)
        {
            int count;
            return model != null && PCIeChannels.TryGetValue(model, out count) ? count : 0;
        }
    }
}
