/*
 * Declares the commands sent to an Antigua device: entering the bootloader, writing the device ID
 * and the test flag, and controlling the LED strips. Every LED call names a strip by
 * AntiguaLedStripIndexType. The set matches the LED methods the Barbuda writer mock implements,
 * with the Antigua strip index in place of the Barbuda one.
 */
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Antigua;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Module.HidDevices.Antigua.Definitions.Led;
using System;

namespace CyvaVan.Module.HidDevices.Antigua.Interface
{
	public interface IAntiguaDataWriter
	{
		void EnterBootloader();

		void WriteDeviceId(uint value);

		void WriteTestFlag(bool value);		

		/// <summary>
		/// Sets one LED either from an RgbColor, or, in the next method, from separate red, green
		/// and blue bytes.
		/// </summary>
		void WriteLedColorValue(AntiguaLedStripIndexType stripIndex, Byte ledIndex, RgbColor color);
		void WriteLedRGBValue(AntiguaLedStripIndexType stripIndex, Byte ledIndex, Byte r, Byte g, Byte b);
		void WriteLedSequenceColor(AntiguaLedStripIndexType stripIndex, BarbudaAntiguaLedCommand command);
		void WriteLedTrigger(AntiguaLedStripIndexType index);
		void WriteLedTriggerAll();
		void WriteLedClear(AntiguaLedStripIndexType index);
		byte WriteLedGroupSet(AntiguaLedStripIndexType index, BarbudaAntiguaGroupLedCommand command);
		void WriteLedExternalTemperature(AntiguaLedStripIndexType index, byte groupIndex, double value);
		void WriteLedGroupsClear(AntiguaLedStripIndexType index);
		void WriteLedMode(AntiguaLedStripIndexType index, BarbudaAntiguaLedMode mode);
		void WriteLedBrightness(AntiguaLedStripIndexType index, byte value);
		void WriteLedCount(AntiguaLedStripIndexType index, byte value);
		void WritePortType(AntiguaLedStripIndexType index, LedStripMode mode);
	}
}
