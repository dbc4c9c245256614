/*
 * Declares the write side of a Barbuda device. One call enters the bootloader, and the others set
 * the device id, the test flag, per-fan power, speed, external temperature and curve, the 3-pin
 * mode, and per-strip LED colors, sequences, triggers, groups, mode, brightness, count and port
 * type. Every member returns nothing except WriteLedGroupSet, which returns a byte.
 */
namespace CyvaVan.Module.HidDevices.Barbuda.Interface
{
    using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
    using CyvaVan.Common.Shared.Settings;
    using CyvaVan.Common.Shared.Settings.Led;
    using CyvaVan.Module.HidDevices.Antigua.Definitions.Led;

    public interface IBarbudaDataWriter
    {
        void EnterBootloader();

        void WriteDeviceId(uint value);

        void WriteTestFlag(bool value);

        void WriteFanPower(BarbudaFanIndexType index, byte value);

        void WriteFanSpeed(BarbudaFanIndexType index, ushort value);

        void WriteFanExternalTemperature(BarbudaFanIndexType index, double value);

        /// <summary>
        /// A curve is addressed by both a temperature index and a fan index.
        /// </summary>
        void WriteFanCurve(BarbudaTempIndexType tempIndex, BarbudaFanIndexType fanIndex, BarbudaFanSpeedTempPresetData data);

        void WriteFanForce3pinMode(bool value);

        void WriteLedColorValue(BarbudaLedStripIndexType stripIndex, byte ledIndex, RgbColor color);

        /// <summary>
        /// Takes the same target as WriteLedColorValue, but gives the red, green and blue parts as
        /// separate bytes.
        /// </summary>
        void WriteLedRGBValue(BarbudaLedStripIndexType stripIndex, byte ledIndex, byte r, byte g, byte b);

        void WriteLedSequenceColor(BarbudaLedStripIndexType stripIndex, BarbudaAntiguaLedCommand command);

        void WriteLedTrigger(BarbudaLedStripIndexType index);

        /// <summary>
        /// Unlike WriteLedTrigger, this takes no strip index.
        /// </summary>
        void WriteLedTriggerAll();

        void WriteLedClear(BarbudaLedStripIndexType index);

        byte WriteLedGroupSet(BarbudaLedStripIndexType index, BarbudaAntiguaGroupLedCommand command);

        void WriteLedExternalTemperature(BarbudaLedStripIndexType index, byte groupIndex, double value);

        void WriteLedGroupsClear(BarbudaLedStripIndexType index);

        void WriteLedMode(BarbudaLedStripIndexType index, BarbudaAntiguaLedMode mode);

        void WriteLedBrightness(BarbudaLedStripIndexType index, byte value);

        void WriteLedCount(BarbudaLedStripIndexType index, byte value);

        void WritePortType(BarbudaLedStripIndexType index, LedStripMode mode);
    }
}
