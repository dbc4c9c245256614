/*
 * Turns the south bridge name reported by the CPUID SDK into a MotherboardChipset value, then
 * answers layout questions for that value: which controller numbers to enumerate, whether the
 * board has a pump at its center, how a slot index maps to an order byte, and which divider to
 * use. Callers feed the result of GetChipset into the other chipset methods. GetLedType stands
 * apart and works only from a module's part number prefix. GetChipset reads the SDK, while every
 * other public method here is a pure lookup.
 */
using CyvaVan.Common.DevicesDefinitions.Dram;
using System.Collections.Generic;

namespace CyvaVan.Module.Dram
{
    internal static class MotherboardChipsetHelper
    {
        /// <summary>
        /// A null sdk, or a name matching no case, gives Unknown. The name is upper-cased first, so
        /// "z170" matches "Z170". Several models collapse into one family value, for example "B150"
        /// and "H110" both return Z170.
        /// </summary>
        internal static MotherboardChipset GetChipset(CPUIDSDK sdk)
        {
            if (sdk != null)
            {
                string southBridgeModel = sdk.GetSouthBridgeModel();
                switch (southBridgeModel.ToUpper())
                {
                    case "SKYLAKE PCH":
                    case "H110":
                    case "B150":
                    case "Q150":
                    case "H170":
                    case "Q170":
                    case "Z170":
                        return MotherboardChipset.Z170;

                    case "Z270":
                    case "B250":
                    case "Q270":
                    case "Q250":
                    case "H270":
                        return MotherboardChipset.Z270;

                    case "Z370":
                        return MotherboardChipset.Z370;

                    // X99 boards are split by the slot count the SDK reports: 4 gives X99Mini and
                    // 8 gives X99Full. Any other count breaks out of the switch and ends at
                    // Unknown.
                    case "X99":
                        switch (GetCountOfMemorySlots(sdk))
                        {
                            case 4: return MotherboardChipset.X99Mini;
                            case 8: return MotherboardChipset.X99Full;
                        }
                        break;
                    case "B350":
                    case "A320":
                        return MotherboardChipset.B350;

                    case "X370":
                        return MotherboardChipset.X370;

                    case "X299":
                        // X299 is split by the lower-cased north bridge name. A name other than
                        // the two listed falls through to Unknown.
                        switch (sdk.GetNorthBridgeModel().ToLower())
                        {
                            case "skylake-x": return MotherboardChipset.X299Skylake;
                            case "kaby lake": return MotherboardChipset.X299Kabylake;
                        }
                        break;
                    case "X399":
                        return MotherboardChipset.X399;
                }
            }

            return MotherboardChipset.Unknown;
        }

        /// <summary>
        /// The iterator is lazy and runs only when enumerated. X99Mini, X99Full and X299Skylake
        /// yield 1 then 2. Every other value, Unknown included, yields only 0.
        /// </summary>
        internal static IEnumerable<byte> EnumerateControllers(MotherboardChipset chipset)
        {
            if ((chipset == MotherboardChipset.X99Mini) ||
                (chipset == MotherboardChipset.X99Full) ||
                (chipset == MotherboardChipset.X299Skylake))
            {
                yield return 1;
                yield return 2;
            }
            else
            {
                yield return 0;
            }
        }

        /// <summary>
        /// Prefixes are matched without regard to case and checked in order, so the first match
        /// wins. For example "CMWxyz" gives LightingNodeRGBPRO, and "abc" gives None.
        /// </summary>
        internal static DramLedType GetLedType(string partNumber)
        {
            if (partNumber.StartsWith("cmu", System.StringComparison.OrdinalIgnoreCase))
            {
                return DramLedType.LightingNode;
            }

            if (partNumber.StartsWith("cmr", System.StringComparison.OrdinalIgnoreCase))
            {
                return DramLedType.LightingNodeRGB;
            }

            if (partNumber.StartsWith("cmw", System.StringComparison.OrdinalIgnoreCase))
            {
                return DramLedType.LightingNodeRGBPRO;
            }

            return DramLedType.None;
        }

        internal static bool HasPumpOnCenter(MotherboardChipset chipset)
        {
            return ((chipset == MotherboardChipset.X99Full) ||
                (chipset == MotherboardChipset.X99Mini) ||
                (chipset == MotherboardChipset.X299Skylake) ||
                (chipset == MotherboardChipset.X399));
        }

        /// <summary>
        /// Slots 0-3 keep their index and slots 4-7 are reversed. For example 4 gives 11-4=7 and 7
        /// gives 4.
        /// </summary>
        internal static byte GetSlotOrder(MotherboardChipset chipset, int slotIndex)
        {
            if (chipset == MotherboardChipset.X99Full)
            {
                if (slotIndex < 4)
                {
                    return (byte)slotIndex;
                }

                return (byte)(11 - slotIndex);
            }

            // Slots 0 and 1 keep their index, while 2 gives 5-2=3 and 3 gives 2.
            if (chipset == MotherboardChipset.X99Mini)
            {
                if (slotIndex < 2)
                {
                    return (byte)slotIndex;
                }

                return (byte)(5 - slotIndex);
            }

            if ((chipset == MotherboardChipset.X370) ||
                (chipset == MotherboardChipset.B350))
            {
                // The middle two slots are swapped: 1 gives 2 and 2 gives 1. For the chipsets that
                // use a table, slotIndex must lie within that table's length, or the array access
                // throws IndexOutOfRangeException.
                byte[] order = { 0, 2, 1, 3 };
                return order[slotIndex];
            }

            if (chipset == MotherboardChipset.X299Skylake)
            {
                byte[] order = { 2, 3, 0, 1, 5, 4, 7, 6 };
                return order[slotIndex];
            }

            if (chipset == MotherboardChipset.X299Kabylake)
            {
                byte[] order = { 1, 0, 3, 2 };
                return order[slotIndex];
            }

            if (chipset == MotherboardChipset.X399)
            {
                byte[] order = { 4, 5, 6, 7, 3, 2, 1, 0 };
                return order[slotIndex];
            }

            // Z170, Z270, Z370, X299Kabylake aside, and Unknown return the index unchanged.
            return (byte)slotIndex;
        }

        /// <summary>
        /// The divider is 75 for X399 and 2 for every other value.
        /// </summary>
        internal static byte GetDivider(MotherboardChipset chipset)
        {
            if (chipset == MotherboardChipset.X399)
            {
                return 75;
            }

            return 2;
        }

        private static int GetCountOfMemorySlots(CPUIDSDK sdk)
        {
            // The locals start at zero because ref arguments must be definitely assigned. Only the
            // slot count is used, and the channel and core counts are discarded.
            int numCh = 0, numPhyCores = 0, numLogCores = 0, countSlots = 0;
            sdk.GetMemorySlotsConfig(ref countSlots, ref numCh, ref numLogCores, ref numPhyCores);
            return countSlots;
        }
    }
}
