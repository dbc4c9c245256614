/*
 * Test double for the Antigua data writer in which every write is a no-op, so LED, ID and flag
 * settings are discarded. EnterBootloader instead runs a callback supplied at construction, so the
 * test setup can react to the device switching mode.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Antigua;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Module.HidDevices.Antigua.Definitions.Led;
using CyvaVan.Module.HidDevices.Antigua.Interface;

namespace CyvaVan.Module.HidDevices.Antigua.Mocks
{
    internal class AntiguaDataWriterMock : IAntiguaDataWriter
    {
        /// <summary>
        /// Invoked on each EnterBootloader call; the constructor stores it without a null check, so
        /// a null here only fails when EnterBootloader is called.
        /// </summary>
        private readonly Action onEnterBootloader;

        public AntiguaDataWriterMock(Action onEnterBootloader)
        {
            this.onEnterBootloader = onEnterBootloader;
        }

        /// <summary>
        /// Runs synchronously on the caller's thread, so whatever the callback does has finished
        /// before this returns.
        /// </summary>
        public void EnterBootloader()
        {
            onEnterBootloader();
        }

        public void WriteTestFlag(bool value)
        {
        }

        public void WriteDeviceId(uint value)
        {
        }

        public void WriteLedClear(AntiguaLedStripIndexType index)
        {
        }

        public void WriteLedTrigger(AntiguaLedStripIndexType index)
        {
        }

        public void WriteLedTriggerAll()
        {
        }

        public void WriteLedSequenceColor(AntiguaLedStripIndexType index, BarbudaAntiguaLedCommand commands)
        {
        }

        /// <summary>
        /// Always reports 0, whatever group command is given, because nothing is sent to a device.
        /// </summary>
        public byte WriteLedGroupSet(AntiguaLedStripIndexType index, BarbudaAntiguaGroupLedCommand commands)
        {
            return 0;
        }

        public void WriteLedGroupsClear(AntiguaLedStripIndexType index)
        {
        }

        public void WriteLedMode(AntiguaLedStripIndexType index, BarbudaAntiguaLedMode mode)
        {
        }

        public void WriteLedBrightness(AntiguaLedStripIndexType index, byte value)
        {
        }

        public void WriteLedCount(AntiguaLedStripIndexType index, byte value)
        {
        }

        public void WritePortType(AntiguaLedStripIndexType index, LedStripMode mode)
        {
        }

        /// <summary>
        /// Like the other writes, ignores its arguments, and no color or index range is checked.
        /// </summary>
        public void WriteLedColorValue(AntiguaLedStripIndexType stripIndex, byte ledIndex, RgbColor color)
        {
        }

        public void WriteLedRGBValue(AntiguaLedStripIndexType stripIndex, byte ledIndex, byte r, byte g, byte b)
        {
        }

        public void WriteLedExternalTemperature(AntiguaLedStripIndexType index, byte groupIndex, double value)
        {
        }
    }
}
