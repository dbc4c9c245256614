/*
 * Models a Barbuda device as fan and temperature simulators keyed by index, plus copied state
 * masks. The constructor builds one simulator for each value EnumsUtil.GetAllValuesEnum returns
 * for each index type. The writer mock reaches fans through GetFan and links a fan to a sensor
 * through SetTempFanSpeedPresetData.
 */
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Module.HidDevices.Barbuda.Definitions;
using System.Collections.Generic;
using System.Linq;

namespace CyvaVan.Module.HidDevices.Barbuda.Mocks
{
	internal class BarbudaDeviceSimulator
	{
		private readonly BarbudaFanStateCode[] fanStateMask;

		private readonly BarbudaTempStateCode[] tempStateMask;

		private readonly Dictionary<BarbudaFanIndexType, BarbudaFanSimulator> fans;

		private readonly Dictionary<BarbudaTempIndexType, BarbudaTempSimulator> temps;

		/// <summary>
		/// Each read returns a new copy, so a caller that changes the array leaves the simulator's
		/// mask as it was.
		/// </summary>
		public BarbudaFanStateCode[] FanStateMask => fanStateMask.ToArray();

		public BarbudaTempStateCode[] TempStateMask => tempStateMask.ToArray();

		public BarbudaDeviceSimulator(bool isIncludeDeviation)
		{
			fanStateMask = BarbudaDeviceDefaults.FanStateMask.ToArray();
			tempStateMask = BarbudaDeviceDefaults.TempStateMask.ToArray();
			fans = new Dictionary<BarbudaFanIndexType, BarbudaFanSimulator>();
			temps = new Dictionary<BarbudaTempIndexType, BarbudaTempSimulator>();
			foreach (BarbudaFanIndexType fanIndex in EnumsUtil.GetAllValuesEnum<BarbudaFanIndexType>())
			{
				// Each fan starts with power equal to its index value, so index 3 gives power 3
				// and a raw speed of 75.
				fans[fanIndex] = new BarbudaFanSimulator(isIncludeDeviation, (byte)fanIndex);
			}
			foreach (BarbudaTempIndexType tempIndex in EnumsUtil.GetAllValuesEnum<BarbudaTempIndexType>())
			{
				// The base temperature is 15 plus 5 per index value: index 2 gives 25.0.
				temps[tempIndex] = new BarbudaTempSimulator(isIncludeDeviation, 15.0 + (double)(int)tempIndex * 5.0);
			}
		}

		/// <summary>
		/// The dictionary indexer throws KeyNotFoundException for an index the constructor did not
		/// create.
		/// </summary>
		public BarbudaFanSimulator GetFan(BarbudaFanIndexType index)
		{
			return fans[index];
		}

		public BarbudaTempSimulator GetTemp(BarbudaTempIndexType index)
		{
			return temps[index];
		}

		public void SetTempFanSpeedPresetData(BarbudaTempIndexType tempIndex, BarbudaFanIndexType fanIndex, BarbudaFanSpeedTempPresetData data)
		{
			fans[fanIndex].SetPresetData(temps[tempIndex], data);
		}
	}
}
