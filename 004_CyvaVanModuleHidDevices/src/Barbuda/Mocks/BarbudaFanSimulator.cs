/*
 * Simulates one fan whose only stored state is a power byte, with raw speed taken as power times
 * 25. Writing Power or Speed puts the fan in default mode. SetPresetData switches it to follow a
 * temperature curve, which each Speed read then evaluates against the linked temperature
 * simulator.
 */
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Common.Shared.Utils;
using System;
using System.Linq;

namespace CyvaVan.Module.HidDevices.Barbuda.Mocks
{
	internal class BarbudaFanSimulator
	{
		private enum FanMode
		{
			Default,
			TempPreset
		}

		public const double PowerCoefficient = 25.0;

		public const double DeviationCoefficient = 0.01;

		private readonly bool isIncludeDeviation;

		private byte power;

		private BarbudaFanSpeedTempPresetData presetTempData;

		private BarbudaTempSimulator presetTempSensor;

		private FanMode mode;

		public byte Power
		{
			get
			{
				return power;
			}
			set
			{
				power = value;
				mode = FanMode.Default;
			}
		}

		public ushort Speed
		{
			get
			{
				if (mode == FanMode.TempPreset)
				{
					// Storing through RawSpeed sets Power, and that resets the mode to Default.
					// The next line restores TempPreset so the curve stays active.
					RawSpeed = (ushort)CalculatePresetSpeedTemp();
					mode = FanMode.TempPreset;
				}
				if (!isIncludeDeviation)
				{
					return RawSpeed;
				}
				// With deviation on, the result is whatever DeviationGenerator.Generate returns
				// for RawSpeed and 0.01.
				return (ushort)DeviationGenerator.Generate(RawSpeed, 0.01);
			}
			set
			{
				RawSpeed = value;
				mode = FanMode.Default;
			}
		}

		private ushort RawSpeed
		{
			get
			{
				return (ushort)((double)(int)Power * 25.0);
			}
			set
			{
				// Truncates value / 25 and caps it at 100: 3000 gives power 100, so this setter
				// never yields a raw speed above 2500.
				Power = (byte)Math.Min((int)((double)(int)value / 25.0), 100);
			}
		}

		public BarbudaFanSimulator(bool isIncludeDeviation, byte initialPower)
		{
			this.isIncludeDeviation = isIncludeDeviation;
			Power = initialPower;
		}

		public void SetPresetData(BarbudaTempSimulator temp, BarbudaFanSpeedTempPresetData data)
		{
			mode = FanMode.TempPreset;
			presetTempSensor = temp;
			presetTempData = data;
		}

		private double CalculatePresetSpeedTemp()
		{
			double[] tempPoints = presetTempData.TempValues.Select((int t) => (double)t).ToArray();
			double[] speedPoints = presetTempData.FanPoints.Select((int s) => (double)s).ToArray();
			double temperature = presetTempSensor.Temperature;
			int index = 0;
			// Stops at the first point not below the temperature. Whenever interpolation runs,
			// tempPoints[index - 1] < temperature <= tempPoints[index] holds, so the divisor is
			// positive.
			for (; index < tempPoints.Length && tempPoints[index] < temperature; index++)
			{
			}
			if (index == 0)
			{
				return speedPoints.First();
			}
			if (index == tempPoints.Length)
			{
				return speedPoints.Last();
			}
			double ratio = (tempPoints[index] - temperature) / (tempPoints[index] - tempPoints[index - 1]);
			// Example: points 30 and 50 with speeds 20 and 80, at 40 degrees, give a ratio of 0.5
			// and a speed of 50. The RawSpeed setter then stores that as power 2.
			return ratio * speedPoints[index - 1] + (1.0 - ratio) * speedPoints[index];
		}
	}
}
