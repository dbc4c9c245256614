/*
 * Drives a single-LED memory module through SMBus register writes. SetLed stores the mode and
 * timing values, waits through Delay, then writes either the brightness register or the slope and
 * plateau registers. For non-brightness modes it then defines a strobe. Delay and SyncLed read the
 * stored mode and plateau, so they reflect whatever the last SetLed call set.
 */
using System;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.Dram;
using CyvaVan.Common.Shared;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Module.CpuId;
using CyvaVan.Module.Dram.Sync;

namespace CyvaVan.Module.Dram
{
    internal class DramSingleLedDevice : DramLedDeviceBase
    {
        private const byte brightnessRegister = 160;

        private DramLedMode mode;

        private byte brightness;

        internal DramSingleLedDevice(int spdIndex, DramAddress address, byte orderIndex, byte addressOrder)
            : base(spdIndex, address, orderIndex, addressOrder)
        {
        }

        public override DramLedType LedType => DramLedType.SingleLed;

        public async Task SetLed(DramLedMode mode, byte brightness, byte plateau, byte slope, DramSyncDelayParameters delayParams)
        {
            this.mode = mode;
            this.brightness = brightness;
            this.plateau = plateau;
            this.slope = slope;
            // Delay runs after the new mode is stored, so in brightness mode it returns without
            // waiting.
            await Delay(delayParams);
            if (mode == DramLedMode.Brightness)
            {
                WriteSMBus(160, ConvertBrightness(brightness));
            }
            else
            {
                // Non-brightness modes write slope to register 164 and plateau to 165, in that
                // order.
                WriteSMBus(164, slope, 165, plateau);
            }
            if (mode != DramLedMode.Brightness)
            {
                DefineUIStrobe();
            }
        }

        public override void SyncLed()
        {
            base.SyncLed();
            // After the base sync, the plateau value is written to register 165 again.
            WriteSMBus(165, plateau);
        }

        public override async Task Delay(DramSyncDelayParameters parameters)
        {
            if (mode != DramLedMode.Brightness)
            {
                await base.Delay(parameters);
            }
        }

        private byte ConvertBrightness(int input)
        {
            // Maps 0..100 inversely onto 63..0 and truncates the result: 100 gives 0, 0 gives 63,
            // and 50 gives 31.5, which becomes 31.
            return (byte)((double)(100 - input) / 100.0 * 63.0);
        }
    }
}
