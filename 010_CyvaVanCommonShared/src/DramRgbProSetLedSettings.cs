/*
 * Defines the byte layout of DRAM RGB LED commands. A single slot record is 11 bytes: slot index,
 * effect, speed, color mode, direction, then the first and second colors as red, green, blue
 * triples. A set message is a 4-byte down mask, one brightness byte, then either one all-slots
 * record or one record per slot. The set's ToBytes picks the records by IsAll. Its FromBytes reads
 * records until the data ends and restores IsAll only from whether the first record's slot index
 * is 0xFF, so an all-slots record must carry 0xFF for a round trip to keep IsAll.
 */
using System;
using System.Collections.Generic;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Common.Shared
{
    [Serializable]
    public class DramRgbProSingleLedSettings
    {
        public byte SlotIndex { get; set; }

        public DramRgbProEffectType EffectType { get; set; }

        public DramRgbProEffectSpeed Speed { get; set; }

        public DramRgbProColorMode ColorMode { get; set; }

        public DramRgbProDirection Direction { get; set; }

        public RgbColor FirstColor { get; set; }

        public RgbColor SecondColor { get; set; }

        /// <summary>
        /// Must equal the number of bytes ToBytes writes and FromBytes reads; the set class also
        /// uses it to size its buffer and to step between records.
        /// </summary>
        public const int Size = 11;

        public byte[] ToBytes()
        {
            var bytes = new byte[]
            {
                this.SlotIndex,
                (byte)this.EffectType,
                (byte)this.Speed,
                (byte)this.ColorMode,
                (byte)this.Direction,
                this.FirstColor.Red,
                this.FirstColor.Green,
                this.FirstColor.Blue,
                this.SecondColor.Red,
                this.SecondColor.Green,
                this.SecondColor.Blue
            };

            return bytes;
        }

        /// <summary>
        /// Reads the 11 bytes from start to start + 10, so data must hold at least start + 11
        /// bytes.
        /// </summary>
        public static DramRgbProSingleLedSettings FromBytes(byte[] data, int start)
        {
            DramRgbProSingleLedSettings setting = new DramRgbProSingleLedSettings()
            {
                SlotIndex = data[start],
                EffectType = (DramRgbProEffectType)data[start + 1],
                Speed = (DramRgbProEffectSpeed)data[start + 2],
                ColorMode = (DramRgbProColorMode)data[start + 3],
                Direction = (DramRgbProDirection)data[start + 4],
                FirstColor = new RgbColor(data[start + 5], data[start + 6], data[start + 7]),
                SecondColor = new RgbColor(data[start + 8], data[start + 9], data[start + 10])
            };
            return setting;

        }
    }

    [Serializable]
    public class DramRgbProSetLedSettings
    {
        public DramRgbProSetLedSettings()
        {
            this.SlotSettings = new List<DramRgbProSingleLedSettings>();
        }

        public List<DramRgbProSingleLedSettings> SlotSettings { get; set; }

        public DramRgbProSingleLedSettings AllSettings { get; set; }

        public bool IsAll { get; set; }

        public byte Brightness { get; set; }

        /// <summary>
        /// Bit i set means slot i is down; IsDown and SetUp each test or change one bit, so index
        /// should be 0 to 31.
        /// </summary>
        public int DownMask { get; set; }

        public bool IsDown(int index)
        {
            // Example: a mask of 5 (binary 101) with index 2 tests 4, and 5 & 4 is 4, so slot 2 is
            // down.
            return (this.DownMask & (1 << index)) != 0;
        }

        public void SetUp(int index, bool isDown)
        {
            if (isDown)
            {
                this.DownMask |= 1 << index;
            }
            else
            {
                // Example: a mask of 5 with SetUp(0, false) clears bit 0 and leaves 4.
                this.DownMask &= ~(1 << index);
            }
        }

        public byte[] ToBytes()
        {
            // In all mode only AllSettings is written and SlotSettings is ignored.
            List<DramRgbProSingleLedSettings> settingsList = this.IsAll ? new List<DramRgbProSingleLedSettings>() { this.AllSettings } : this.SlotSettings;
            // The header is 4 mask bytes plus 1 brightness byte. Example: two slot records give 4
            // + 22 + 1 = 27 bytes, with the records at offsets 5 and 16.
            byte[] bytes = new byte[4 + settingsList.Count * DramRgbProSingleLedSettings.Size + 1];

            // The mask goes first, in bytes 0 to 3, ahead of brightness at index 4.
            byte[] downMask = ByteDataSerializer.ConvertToBytes(this.DownMask);
            Buffer.BlockCopy(downMask, 0, bytes, 0, downMask.Length);

            bytes[4] = this.Brightness;

            for (int i = 0; i < settingsList.Count; i++)
            {
                byte[] singleBytes = settingsList[i].ToBytes();
                Buffer.BlockCopy(singleBytes, 0, bytes, 5 + i * DramRgbProSingleLedSettings.Size, singleBytes.Length);
            }

            return bytes;
        }

        public static DramRgbProSetLedSettings FromBytes(byte[] data)
        {
            byte[] intBytes = new byte[4];
            Buffer.BlockCopy(data, 0, intBytes, 0, intBytes.Length);
            int downMask = ByteDataDeserializer.ConvertIntFromBytes(intBytes);

            byte brightness = data[4];

            List<DramRgbProSingleLedSettings> settingsList = new List<DramRgbProSingleLedSettings>();
            // Everything after the 5-byte header must be a whole number of 11-byte records.
            // Example: 27 bytes gives records at 5 and 16.
            for (int i = 5; i < data.Length; i += DramRgbProSingleLedSettings.Size)
            {
                settingsList.Add(DramRgbProSingleLedSettings.FromBytes(data, i));
            }

            DramRgbProSetLedSettings setting = new DramRgbProSetLedSettings()
            {
                DownMask = downMask,
                Brightness = brightness
            };

            // Needs at least one record, which means at least 16 bytes. A first slot index of 0xFF
            // marks an all-slots message.
            if (settingsList[0].SlotIndex == 0xFF)
            {
                // In all mode only the first record is kept and SlotSettings stays as the empty
                // list from the constructor.
                setting.AllSettings = settingsList[0];
                setting.IsAll = true;
            }
            else
            {
                setting.SlotSettings = settingsList;
                setting.IsAll = false;
            }

            return setting;
        }
    }
}
