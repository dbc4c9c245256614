/*
 * Declares the Antigua read queries: a status report, firmware and bootloader version strings, the
 * 32-bit device ID and an array of LED strip states.
 */
using CyvaVan.Module.HidDevices.BarbudaAntigua;
using System;

namespace CyvaVan.Module.HidDevices.Antigua.Interface
{
	public interface IAntiguaDataReader
	{
		BarbudaAntiguaOutputReportStatus ReadStatus();

		string ReadFirmwareVersion();

		string ReadBootloaderVersion();

		UInt32 ReadDeviceId();

		LedStripStateCode[] ReadLedStripState();
	}
}
