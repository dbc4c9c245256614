/*
 * Stands in for the Barbuda data writer by applying fan writes to a BarbudaDeviceSimulator and
 * handing bootloader entry to a callback. Fan power, fan speed and fan curve writes change the
 * simulated fan. Every other command, including all LED writes, returns without effect, and
 * group-set always returns 0.
 */
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Module.HidDevices.Antigua.Definitions.Led;
using CyvaVan.Module.HidDevices.Barbuda.Interface;
using System;

namespace CyvaVan.Module.HidDevices.Barbuda.Mocks
{
	internal class BarbudaDataWriterMock : IBarbudaDataWriter
	{
		private readonly BarbudaDeviceSimulator deviceSimulator;

		/// <summary>
		/// Invoked once for each EnterBootloader call; the mock itself keeps no bootloader state.
		/// </summary>
		private readonly Action onEnterBootloader;

		public BarbudaDataWriterMock(BarbudaDeviceSimulator deviceSimulator, Action onEnterBootloader)
		{
			this.deviceSimulator = deviceSimulator;
			this.onEnterBootloader = onEnterBootloader;
		}

		public void EnterBootloader()
		{
			onEnterBootloader();
		}

		public void WriteDeviceId(uint value)
		{
		}

		public void WriteTestFlag(bool value)
		{
		}

		/// <summary>
		/// Setting Power puts the fan back in default mode, which drops any curve set by
		/// WriteFanCurve.
		/// </summary>
		public void WriteFanPower(BarbudaFanIndexType index, byte value)
		{
			deviceSimulator.GetFan(index).Power = value;
		}

		/// <summary>
		/// The speed setter stores value / 25, truncated and capped at 100, as the fan's power. So
		/// 1010 becomes power 40 and reads back as 1000, and any curve is dropped.
		/// </summary>
		public void WriteFanSpeed(BarbudaFanIndexType index, ushort value)
		{
			deviceSimulator.GetFan(index).Speed = value;
		}

		public void WriteFanExternalTemperature(BarbudaFanIndexType index, double value)
		{
		}

		/// <summary>
		/// Binds the fan to the chosen temperature simulator, so later speed reads follow the curve
		/// at that sensor's temperature.
		/// </summary>
		public void WriteFanCurve(BarbudaTempIndexType tempIndex, BarbudaFanIndexType fanIndex, BarbudaFanSpeedTempPresetData data)
		{
			deviceSimulator.SetTempFanSpeedPresetData(tempIndex, fanIndex, data);
		}

		public void WriteFanForce3pinMode(bool value)
		{
		}

		public void WriteLedClear(BarbudaLedStripIndexType index)
		{
		}

		public void WriteLedTrigger(BarbudaLedStripIndexType index)
		{
		}

		public void WriteLedTriggerAll()
		{
		}

		public void WriteLedSequenceColor(BarbudaLedStripIndexType index, BarbudaAntiguaLedCommand commands)
		{
		}

		public byte WriteLedGroupSet(BarbudaLedStripIndexType index, BarbudaAntiguaGroupLedCommand commands)
		{
			return 0;
		}

		public void WriteLedGroupsClear(BarbudaLedStripIndexType index)
		{
		}

		public void WriteLedMode(BarbudaLedStripIndexType index, BarbudaAntiguaLedMode mode)
		{
		}

		public void WriteLedBrightness(BarbudaLedStripIndexType index, byte value)
		{
		}

		public void WriteLedCount(BarbudaLedStripIndexType index, byte value)
		{
		}

		public void WriteLedColorValue(BarbudaLedStripIndexType stripIndex, byte ledIndex, RgbColor color)
		{
		}

		public void WriteLedRGBValue(BarbudaLedStripIndexType stripIndex, byte ledIndex, byte r, byte g, byte b)
		{
		}

		public void WriteLedExternalTemperature(BarbudaLedStripIndexType index, byte groupIndex, double value)
		{
		}

		public void WritePortType(BarbudaLedStripIndexType index, LedStripMode mode)
		{
		}
	}
}
