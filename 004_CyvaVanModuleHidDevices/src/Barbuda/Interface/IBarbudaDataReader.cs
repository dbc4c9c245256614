/*
 * Declares the Barbuda read queries. It has status, versions and device ID as for Antigua, plus
 * state arrays for fans, temperature sensors and LED strips. It also reads single values by index:
 * fan speed as UInt16, fan power as a byte, and temperature and voltage as doubles.
 */
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Module.HidDevices.BarbudaAntigua;
using CyvaVan.Module.HidDevices.Barbuda.Definitions;
using System;

namespace CyvaVan.Module.HidDevices.Barbuda.Interface
{
	public interface IBarbudaDataReader
	{
		BarbudaAntiguaOutputReportStatus ReadStatus();

		string ReadFirmwareVersion();

		string ReadBootloaderVersion();

		UInt32 ReadDeviceId();

		BarbudaFanStateCode[] ReadFanState();

		UInt16 ReadFanSpeed(BarbudaFanIndexType index);

		Byte ReadFanPower(BarbudaFanIndexType index);

		BarbudaTempStateCode[] ReadTempState();

		double ReadTempValue(BarbudaTempIndexType index);

		double ReadVoltageValue(BarbudaVoltageIndexType index);

		LedStripStateCode[] ReadLedStripState();
	}
}
