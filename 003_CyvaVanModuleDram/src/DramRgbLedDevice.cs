/*
 * Drives an RGB DRAM module's LEDs by passing alternating register and value bytes to the base
 * class's WriteSMBus. SetLedRgb stores the mode and colours, waits through Delay unless the mode
 * is static, and then writes either one colour or a colour table with its count and mode index.
 * SetBlack zeroes all seven colour slots. After each base Accept, CorrectBrightness uses
 * nextCheckTimestamp to write registers 169 and 170 only when an overheat starts and when it ends.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.Dram;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Module.Dram.Sync;

namespace CyvaVan.Module.Dram
{
    internal class DramRgbLedDevice : DramLedDeviceBase
    {
        #region Constructors

        internal DramRgbLedDevice(int spdIndex, DramAddress address, byte orderIndex, byte addressOrder)
            : base(spdIndex, address, orderIndex, addressOrder)
        {
        }

        #endregion

        #region Properties

        public override DramLedType LedType => DramLedType.Rgb;

        #endregion

        #region LedDeviceBase Methods

        public override async Task Accept(ISensorVisitor visitor, bool isOverheated)
        {
            await base.Accept(visitor, isOverheated);

            CorrectBrightness(isOverheated);
        }

        public void SetBlack()
        {
            // The array is 44 bytes: seven colour slots of three register/value pairs (42 bytes),
            // plus the closing 164/0 pair. Slot i uses registers 176+3i to 178+3i, so the loop
            // covers 176 through 196.
            var array = new byte[44];
            var position = 0;
            for (var index = 0; index < 7; index++)
            {
                array[position++] = (byte)(176 + 3 * index);
                array[position++] = 0;
                array[position++] = (byte)(177 + 3 * index);
                array[position++] = 0;
                array[position++] = (byte)(178 + 3 * index);
                array[position++] = 0;
            }

            array[position++] = 164;
            array[position++] = 0;
            WriteSMBus(array);
        }

        public void SetLedRgb(DramLedRgbMode mode, byte plateau, byte slope, List<RgbColor> colors, DramSyncDelayParameters delayParams)
        {
            // These fields are set before Delay because the Delay override and GetRgbModeIndex
            // both read mode and colors.
            this.mode = mode;
            this.plateau = plateau;
            this.slope = slope;
            this.colors = colors;

            Delay(delayParams)
                .GetAwaiter()
                .GetResult();

            switch (mode)
            {
                case DramLedRgbMode.Static:
                    // Static mode uses only colors[0], so the list must hold at least one colour.
                    // Registers 176 to 178 equal the constants 0xB0 to 0xB2.
                    WriteSMBus(
                        164, 0,
                        176, colors[0].Red,
                        177, colors[0].Green,
                        178, colors[0].Blue,
                        166, GetRgbModeIndex()
                    );
                    break;
                case DramLedRgbMode.Cycle:
                case DramLedRgbMode.Pulse:
                case DramLedRgbMode.Flash:
                    // The array holds two leading pairs (slope and plateau), three pairs per
                    // colour and two trailing pairs (count and mode). With three colours it is (4
                    // + 9) * 2 = 26 bytes.
                    var array = new byte[(4 + (colors.Count * 3)) * 2];
                    int position = 0;
                    array[position++] = 164;
                    array[position++] = slope;
                    array[position++] = 165;
                    array[position++] = plateau;
                    for (var index = 0; index < colors.Count; index++)
                    {
                        // Colour i goes to registers 176+3i, 177+3i and 178+3i; for i = 2 these
                        // are 182, 183 and 184.
                        array[position++] = (byte)(176 + (index * 3));
                        array[position++] = colors[index].Red;
                        array[position++] = (byte)(177 + (index * 3));
                        array[position++] = colors[index].Green;
                        array[position++] = (byte)(178 + (index * 3));
                        array[position++] = colors[index].Blue;
                    }

                    array[position++] = 167;
                    array[position++] = (byte)colors.Count;
                    array[position++] = 166;
                    array[position++] = GetRgbModeIndex();
                    WriteSMBus(array);
                    break;
            }

            if (mode != DramLedRgbMode.Static)
            {
                DefineUIStrobe();
            }
        }

        public override async Task Delay(DramSyncDelayParameters parameters)
        {
            if (mode != DramLedRgbMode.Static)
            {
                await base.Delay(parameters);
            }
        }

        #endregion

        #region Private Methods

        private void CorrectBrightness(bool isOverheated)
        {
            // Returns early while the ten-minute wait has not expired. The values -1 and 0 are
            // always earlier than the current ticks, so in those states every call is checked.
            if (DateTime.Now.Ticks <= nextCheckTimestamp)
            {
                return;
            }

            if (isOverheated)
            {
                // Only the first overheated call after a non-positive timestamp writes 5 and 8 to
                // registers 169 and 170 (0xA9 and 0xAA). Later overheated checks only push the
                // next check out by ten minutes.
                if (nextCheckTimestamp <= 0)
                {
                    WriteSMBus(169, 5, 170, 8, 166, GetRgbModeIndex());
                }

                nextCheckTimestamp = DateTime.Now.AddMinutes(overheatWaitMinutes).Ticks;
            }
            else if (nextCheckTimestamp != 0)
            {
                // This also runs on the first call that is not overheated, because the field
                // starts at -1. Setting the field to 0 stops further writes until the next
                // overheat.
                WriteSMBus(169, 1, 170, 1, 166, GetRgbModeIndex());
                nextCheckTimestamp = 0;
            }
        }

        /// <summary>
        /// Cycle with a single colour is sent with the Static index, so it gets 0 instead of 2.
        /// </summary>
        private byte GetRgbModeIndex() =>
            mode == DramLedRgbMode.Cycle && colors.Count == 1
                ? GetRgbModeIndex(DramLedRgbMode.Static)
                : GetRgbModeIndex(mode);

        private byte GetRgbModeIndex(DramLedRgbMode mode)
        {
            var modeIndex = (byte)0;
            switch (mode)
            {
                case DramLedRgbMode.Static:
                    modeIndex = 0;
                    break;
                case DramLedRgbMode.Cycle:
                    modeIndex = 2;
                    break;
                case DramLedRgbMode.Pulse:
                case DramLedRgbMode.Flash:
                    modeIndex = 1;
                    break;
            }

            return modeIndex;
        }

        #endregion

        #region Private Fields

        private const byte redBaseRegister = 0xB0;
        private const byte greenBaseRegister = 0xB1;
        private const byte blueBaseRegister = 0xB2;
        private const byte shiftStepsRegister = 0xA7;
        private const byte numeratorRegistry = 0xA9;
        private const byte denominatorRegistry = 0xAA;
        private const int overheatWaitMinutes = 10;

        private DramLedRgbMode mode;
        private List<RgbColor> colors;
        private long nextCheckTimestamp = -1;

        #endregion
    }
}
