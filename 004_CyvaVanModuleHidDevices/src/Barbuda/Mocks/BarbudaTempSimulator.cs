/*
 * Simulates a temperature sensor with a fixed base value set at construction. With deviation on,
 * each read returns DeviationGenerator.Generate of that value with 0.1.
 */
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Module.HidDevices.Barbuda.Mocks
{
	internal class BarbudaTempSimulator
	{
		private double tempValue;

		private bool isIncludeDeviation;

		public double Temperature
		{
			get
			{
				if (!isIncludeDeviation)
				{
					return tempValue;
				}
				return DeviationGenerator.Generate(tempValue, 0.1);
			}
		}

		public BarbudaTempSimulator(bool isIncludeDeviation, double tempValue)
		{
			this.isIncludeDeviation = isIncludeDeviation;
			this.tempValue = tempValue;
		}
	}
}
