/*
 * Provides shared state and SMBus register access for one memory module's LED controller. The
 * constructor reads the module's part number and manufacturer through CPUIDSDK.Sdk and derives
 * from them a display name and a DeviceInstance. Derived classes read and write registers through
 * retrying or single-attempt helpers, all aimed at the controller index and slot address fixed at
 * construction. SyncLed stamps a strobe time and writes the slope value. A later CollectData call
 * reports that time once alongside the device name, and Accept forwards the collected entries to a
 * visitor.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Dram;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Dram;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Module.Dram.Sync;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CyvaVan.Module.Dram
{
    /// <summary>
    /// Base for the LED device kinds built by DramLedFactory; each subclass supplies LedType.
    /// plateau and slope start at 0, and SyncLed writes slope as it stands.
    /// </summary>
    internal abstract class DramLedDeviceBase
    {
        protected const byte smbusBaseAddress = 0xB0;

        protected const byte rgbOperationModeRegister = 0xA6;

        protected const byte platoIntervalRegister = 0xA5;

        protected const byte slopeIntervalRegister = 0xA4;

        /// <summary>
        /// Module index in the SPD enumeration, used to query the part number and manufacturer.
        /// </summary>
        protected readonly int spdIndex;

        /// <summary>
        /// Controller index and slot address used by every read and write in this class.
        /// </summary>
        protected readonly DramAddress address;

        /// <summary>
        /// Receives the factory's running counter, so it is this device's position after sorting by
        /// slot order (0, 1, 2, ...); it is also the instance index of DeviceInstance.
        /// </summary>
        protected readonly byte orderIndex;

        /// <summary>
        /// Receives the chipset slot order that the factory computed for this module's slot.
        /// </summary>
        protected readonly byte addressOrder;

        protected readonly string partNumber;

        /// <summary>
        /// Stays null when CPUIDSDK.Sdk is null at construction, as does partNumber.
        /// </summary>
        protected string deviceName;

        protected byte plateau;

        protected byte slope;

        protected DeviceInstance deviceInstance;

        protected DramUISyncHelper uiStrobeHelper;

        public DeviceInstance DeviceInstance
        {
            get
            {
                return deviceInstance;
            }
        }

        public string PartNumber
        {
            get
            {
                return partNumber;
            }
        }

        public string DeviceName
        {
            get
            {
                return deviceName;
            }
        }

        public byte OrderIndex
        {
            get
            {
                return orderIndex;
            }
        }

        public abstract DramLedType LedType
        {
            get;
        }

        /// <summary>
        /// When CPUIDSDK.Sdk is null, the name lookups are skipped and the serial below is derived
        /// from a null part number.
        /// </summary>
        protected DramLedDeviceBase(int spdIndex, DramAddress address, byte orderIndex, byte addressOrder)
        {
            this.spdIndex = spdIndex;
            this.address = address;
            this.orderIndex = orderIndex;
            this.addressOrder = addressOrder;

            if (CPUIDSDK.Sdk is not null)
            {
                partNumber = CPUIDSDK.Sdk.GetSPDModulePartNumber(spdIndex);
                deviceName = DramNameHelper.GetDramName(CPUIDSDK.Sdk.GetSPDModuleManufacturer(spdIndex), partNumber);
            }

            uiStrobeHelper = new DramUISyncHelper(true);

            // The serial comes from GetDramSerial, so modules whose part numbers map to the same
            // serial are told apart only by OrderIndex.
            deviceInstance = new DeviceInstance("dramled", "1b1c", DramNameHelper.GetDramSerial(partNumber), OrderIndex);
        }

        /// <summary>
        /// Awaits CollectData and passes the whole list, as an array, to the visitor in a single
        /// Visit call.
        /// </summary>
        public virtual async Task Accept(ISensorVisitor visitor, bool isOverheated)
        {
            visitor.Visit((await CollectData()).ToArray());
        }

        /// <summary>
        /// The strobe time is set before the write, so the next CollectData can report it even when
        /// all write attempts fail.
        /// </summary>
        public virtual void SyncLed()
        {
            DefineUIStrobe();
            WriteSMBus(slopeIntervalRegister, slope);
        }

        public virtual async Task Delay(DramSyncDelayParameters parameters)
        {
            await DramSyncDelayHelper.Delay(parameters);
        }

        /// <summary>
        /// Sends register and value as one mixed-byte write, tried up to 10 times with no pause
        /// between attempts. Returns true on the first success, and false after 10 failures or when
        /// the SDK is absent.
        /// </summary>
        protected bool WriteSMBus(byte register, byte value = 0x00)
        {
            if (CPUIDSDK.Sdk is not null)
            {
                int counter = 10;

                while (counter-- > 0)
                {
                    if (CPUIDSDK.Sdk.WriteSMBusMixedBytes(address.ControllerIndex, address.SlotAddress, [register, value]))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same as WriteSMBus(register, value) but with one attempt, for callers that must not
        /// repeat a write.
        /// </summary>
        protected bool WriteSMBusWithoutRetries(byte register, byte value = 0x00)
        {
            if (CPUIDSDK.Sdk is not null)
            {
                if (CPUIDSDK.Sdk.WriteSMBusMixedBytes(address.ControllerIndex, address.SlotAddress, [register, value]))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sends the bytes unchanged under the same 10-attempt rule. A call with exactly two bytes
        /// binds to the register/value overload instead, since the normal form wins over the params
        /// form.
        /// </summary>
        protected bool WriteSMBus(params byte[] mixedData)
        {
            if (CPUIDSDK.Sdk is not null)
            {
                int counter = 10;

                while (counter-- > 0)
                {
                    if (CPUIDSDK.Sdk.WriteSMBusMixedBytes(address.ControllerIndex, address.SlotAddress, mixedData))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Reads one register, tried up to 10 times. On failure value is 0 and the result is false,
        /// so callers must check the return value because 0 is also a possible reading.
        /// </summary>
        protected bool ReadSMBus(byte register, out byte value)
        {
            if (CPUIDSDK.Sdk is not null)
            {
                int counter = 10;

                while (counter-- > 0)
                {
                    var data = (byte)0x00;
                    if (CPUIDSDK.Sdk.ReadSMBus(address.ControllerIndex, address.SlotAddress, register, ref data))
                    {
                        value = data;
                        return true;
                    }
                }
            }

            value = 0x00;
            return false;
        }

        /// <summary>
        /// Single-attempt read with the same outputs as ReadSMBus.
        /// </summary>
        protected bool ReadSMBusWithoutRetries(byte register, out byte value)
        {
            if (CPUIDSDK.Sdk is not null)
            {
                var data = (byte)0x00;
                if (CPUIDSDK.Sdk.ReadSMBus(address.ControllerIndex, address.SlotAddress, register, ref data))
                {
                    value = data;
                    return true;
                }
            }

            value = 0x00;
            return false;
        }

        /// <summary>
        /// The stored timestamp is reported by CollectData only while uiStrobeHelper.IsAllowed is
        /// true.
        /// </summary>
        protected void DefineUIStrobe()
        {
            uiStrobeHelper.Timestamp = DateTime.Now;
        }

        /// <summary>
        /// Always adds the device-name entry. When IsAllowed is true, it also adds the strobe
        /// timestamp as DateTime ticks and clears IsAllowed, so each allowed strobe is reported
        /// once. The task completes synchronously.
        /// </summary>
        protected virtual Task<List<DeviceCommunicationData>> CollectData()
        {
            var data = new List<DeviceCommunicationData>();
            data.Add(new DeviceCommunicationData(DeviceInstance, DramPathTokenParser.Instance.CreateToken(DramSensorType.LED_SENSOR_DEVICE_NAME, LedType), ByteDataSerializer.ConvertToBytes(deviceName)));

            if (uiStrobeHelper.IsAllowed)
            {
                // The strobe token takes its LED type from the part number, while the name token
                // above uses the LedType property.
                data.Add(new DeviceCommunicationData(DeviceInstance, DramPathTokenParser.Instance.CreateToken(DramSensorType.LED_SENSOR_LIGHTING_WINDOWS_UI_STROBE, MotherboardChipsetHelper.GetLedType(PartNumber)), ByteDataSerializer.ConvertToBytes(uiStrobeHelper.Timestamp.Ticks)));

                uiStrobeHelper.IsAllowed = false;
            }

            return Task.FromResult(data);
        }
    }
}
