/*
 * Discovers memory-module LED controllers and builds one device object per supported module.
 * GetDramLedDevices reads the slot bitmap, builds candidate SMBus addresses for every controller
 * of the chipset, then walks the SPD modules in order. It pairs each module with the next occupied
 * slot and the next address that answers a probe read. Pairs with a usable LED type are sorted by
 * slot order and handed to CreateLedDevice along with a running counter. The work is deferred:
 * probing and pairing happen when the returned sequence is enumerated, driven by counters held in
 * the method.
 */
using CyvaVan.Common.DevicesDefinitions.Dram;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace CyvaVan.Module.Dram
{
    internal static class DramLedFactory
    {
        #region Methods - Public

        /// <summary>
        /// Returns an empty sequence when the SDK is absent. Of the four values that
        /// GetMemorySlotsConfig fills, slotmap is the one that drives the pairing below.
        /// </summary>
        public static IEnumerable<DramLedDeviceBase> GetDramLedDevices(MotherboardChipset chipset)
        {
            if (CPUIDSDK.Sdk is not null)
            {
                int tmpLedRgbCfg = -1;
                int ledModeCfg = -1;
                int slotmap = -1;
                int unknown1 = -1;

                CPUIDSDK.Sdk.GetMemorySlotsConfig(ref tmpLedRgbCfg, ref ledModeCfg, ref slotmap, ref unknown1);

                // One pairing attempt is made per SPD module, with indices 0 to spdSlots - 1.
                var spdSlots = CPUIDSDK.Sdk.GetNumberOfSPDModules();

                // Calculate active addresses
                var addresses = MotherboardChipsetHelper
                    // Get list of controllers
                    .EnumerateControllers(chipset)
                    // Get active addresses
                    .SelectMany(EnumerateActiveAddresses)
                    .ToList();

                // slotIndex and addressIndex are captured by the lambda and persist across
                // modules. Each module resumes the scans where the previous one stopped, so slots
                // and addresses are consumed strictly in order.
                int slotIndex = 0;
                int addressIndex = 0;
                // Incremented in the final Select after sorting, so devices get orderIndex 0, 1,
                // 2, ... in slot order.
                byte n = 0;

                return Enumerable
                    .Range(0, spdSlots)
                    // Get LED types and required addresses
                    .Select(i =>
                    {
                        // Skips to the next set bit in slotmap. With slotmap 0b1010, the first
                        // module maps to slot 1 and the second to slot 3. A zero slotmap, or fewer
                        // set bits than SPD modules, yields no device for the remaining modules.
                        while (slotIndex < 32 && (slotmap >> slotIndex & 1) == 0)
                        {
                            slotIndex++;
                        }

                        if (slotIndex >= 32)
                        {
                            return null;
                        }

                        var resultType = DramLedType.Unknown;

                        // Skips addresses that do not answer the probe and stops on the first one
                        // that does, without consuming it yet. For example, with one controller
                        // the candidates are 0x58 to 0x5F; if only 0x5A answers, addressIndex
                        // stops at 2. If nothing answers, resultType stays Unknown.
                        while (addressIndex < addresses.Count)
                        {
                            if (CheckActiveAddresses(addresses[addressIndex]))
                            {
                                // Type comes from the part number.
                                resultType = MotherboardChipsetHelper.GetLedType(CPUIDSDK.Sdk.GetSPDModulePartNumber(i));
                                break;
                            }

                            addressIndex++;
                        }

                        switch (resultType)
                        {
                            // Unknown and RgbPro modules produce no device, so CreateLedDevice's
                            // RgbPro branch is never reached from here. Both still take their slot;
                            // an RgbPro module also takes the address that answered, while a module
                            // of no known type leaves it to the next module.
                            case DramLedType.Unknown:
                                slotIndex++;
                                return null;
                            case DramLedType.RgbPro:
                                slotIndex++;
                                addressIndex++;
                                return null;
                        }

                        // Consumes both the slot and the address. orderIndex here is the chipset's
                        // order for the physical slot, which the OrderBy below sorts on.
                        return new
                        {
                            spdIndex = i,
                            orderIndex = MotherboardChipsetHelper.GetSlotOrder(chipset, slotIndex++),
                            ledType = resultType,
                            address = addresses[addressIndex++],
                        };
                    })
                    // Remove empty entries
                    .Where(item => item is not null)
                    // Order by slot order
                    .OrderBy(item => item.orderIndex)
                    // Create led devices
                    .Select(item => CreateLedDevice(item.spdIndex, item.ledType, item.address, n++, item.orderIndex));
            }

            return [];
        }

        #endregion Methods - Public

        #region Methods - Private, static

        /// <summary>
        /// Yields the eight addresses 0x58 through 0x5F for one controller, so N controllers give
        /// 8N candidates, grouped by controller.
        /// </summary>
        private static IEnumerable<DramAddress> EnumerateActiveAddresses(byte controller)
        {
            for (byte addr = 0x58; addr <= 0x5F; ++addr)
            {
                yield return new DramAddress(controller, addr);
            }
        }

        /// <summary>
        /// Probes by reading register 0xA1 up to 5 times with no delay. Any successful read counts
        /// as present, whatever byte comes back. There is no SDK null check here; the caller runs
        /// it inside its own check.
        /// </summary>
        static bool CheckActiveAddresses(DramAddress address)
        {
            var data = (byte)0x00;

            var counter = 5;
            while (counter-- > 0)
            {
                if (CPUIDSDK.Sdk.ReadSMBus(address.ControllerIndex, address.SlotAddress, 0xA1, ref data))
                {
                    return true;
                }
            }

            return false;
        }

        private static bool SetDivider(DramAddress address, MotherboardChipset chipset)
        {
            var divider = MotherboardChipsetHelper.GetDivider(chipset);

            var counter = 10;
            bool success;
            do
            {
                success = CPUIDSDK.Sdk.WriteSMBus(address.ControllerIndex, address.SlotAddress, 0x24, divider);

                Thread.Sleep(10);
            }
            while (counter-- > 0 && !success);

            return success;
        }

        private static bool CheckTestByte(DramAddress address)
        {
            byte testByte = 0xE4;
            byte test = 0x00;

            var counter = 10;
            bool condition;
            do
            {
                condition = CPUIDSDK.Sdk.WriteSMBus(address.ControllerIndex, address.SlotAddress, 0x25, testByte);
                if (condition)
                {
                    condition = CPUIDSDK.Sdk.ReadSMBus(address.ControllerIndex, address.SlotAddress, 0x45, ref test);
                    if (condition)
                    {
                        condition = (byte)~test == testByte;
                    }
                }

                Thread.Sleep(10);
            }
            while (counter-- > 0 && !condition);

            return condition;
        }

        /// <summary>
        /// Maps each of the three LED types to its device class; any other type returns null.
        /// </summary>
        private static DramLedDeviceBase CreateLedDevice(int spdIndex, DramLedType ledType, DramAddress address, byte orderIndex, byte addressOrder)
        {
            switch (ledType)
            {
                case DramLedType.Rgb:
                    return new DramRgbLedDevice(spdIndex, address, orderIndex, addressOrder);

                case DramLedType.Single:
                    return new DramSingleLedDevice(spdIndex, address, orderIndex, addressOrder);

                case DramLedType.RgbPro:
                    return new DramRgbProLedDevice(spdIndex, address, orderIndex, addressOrder);
            }

            return null;
        }

        #endregion Methods - Private, static

        #region Fields

        private static Dictionary<int, DramAddress> slotAddressMap = new Dictionary<int, DramAddress>();

        #endregion Fields
    }
}
