/*
 * Keeps one lazily built controller per matrix type that sets the HIC0 fan's PWM from CPU and GPU
 * temperatures, at most once every ten seconds. UpdateFanPwm reads both temperatures and picks a
 * PWM from the controller's GrowlerPwmTable, or 0x64 (100) in alert or max state. It then sends
 * quiet fan mode and that PWM. SetState, AlertState and RestoreAlertState change those flags and
 * reset the last update time, so the next UpdateFanPwm call acts at once. The failsafe members
 * hand out the table's failsafe bytes and compare a given array against them.
 */
using CyvaVan.Common.DevicesDefinitions.Coolit;
using CyvaVan.Common.Shared.Extensions;
using CyvaVan.Common.Shared.Logger;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Module.HidDevices.Coolit.RegistryUtils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CyvaVan.Module.HidDevices.Coolit.ManualUpdate
{
	public class GrowlerFanManualUpdateController
	{
		#region Fields

		/// <summary>
		/// Each Lazy builds its controller on the first GetInstance for that type; a value missing
		/// from this map makes the indexer throw.
		/// </summary>
		private static readonly Dictionary<GrowlerMatrixType, Lazy<GrowlerFanManualUpdateController>> instances = new Dictionary<GrowlerMatrixType, Lazy<GrowlerFanManualUpdateController>>
		{
			{ GrowlerMatrixType.Cpu, new Lazy<GrowlerFanManualUpdateController>(() => new GrowlerFanManualUpdateController(GrowlerMatrixType.Cpu))},
			{ GrowlerMatrixType.Gpu, new Lazy<GrowlerFanManualUpdateController>(() => new GrowlerFanManualUpdateController(GrowlerMatrixType.Gpu))},
			{ GrowlerMatrixType.GpuV2, new Lazy<GrowlerFanManualUpdateController>(() => new GrowlerFanManualUpdateController(GrowlerMatrixType.GpuV2))},
			{ GrowlerMatrixType.GpuTi, new Lazy<GrowlerFanManualUpdateController>(() => new GrowlerFanManualUpdateController(GrowlerMatrixType.GpuTi))},
		};

		private const CoolitSensorAddress sensorAddress = CoolitSensorAddress.HIC0;

		private readonly ILog logger;

		private DateTime lastUpdate = DateTime.MinValue;

		private bool inAlertState;

		private bool inMaxState;

		private GrowlerPwmTable pwmTable;

		private const int interval = 10;

		#endregion Fields

		#region Constructors

		private GrowlerFanManualUpdateController(GrowlerMatrixType matrixType)
		{
			pwmTable = GrowlerPwmTable.CreateTable(matrixType);
			logger = this.CreateLogger();
		}

		#endregion Constructors

		#region Methods

		public static GrowlerFanManualUpdateController GetInstance(GrowlerMatrixType matrix)
		{
			return instances[matrix].Value;
		}

		public async Task UpdateFanPwm(IFanController fanController, IGroupsService groupsService)
		{
			// lastUpdate moves only when a PWM is sent, so a skipped or zero result is retried on
			// the next call; DateTime.MinValue forces an update.
			var sinceLastUpdate = DateTime.Now - lastUpdate;
			if (sinceLastUpdate.TotalSeconds > interval)
			{
				var cpu = groupsService.GetCpuTemp();
				var gpu = groupsService.GetGpuTemp();
				// Outside alert or max state, both temperatures must be above zero, or nothing is
				// sent.
				if ((inAlertState || inMaxState || (cpu > 0 && gpu > 0)))
				{
					var pwm = (inAlertState || inMaxState) ? (byte)0x64 : pwmTable.CalcFanPwm(cpu, gpu);
					if (pwm > 0)
					{
						await fanController.SetFanMode(sensorAddress, CoolitFanMode.QUIET, 0xFF);
						await fanController.SetFanPWM(sensorAddress, pwm);
						lastUpdate = DateTime.Now;
						logger.Info($"CPU:{cpu}, GPU:{gpu} => PWM: {pwm}");
					}
				}
			}
		}

		public void SetState(CoolitFanMode mode, CoolitSensorAddress address)
		{
			if (address == sensorAddress)
			{
				inMaxState = mode == CoolitFanMode.MAX;
				lastUpdate = DateTime.MinValue;
			}
		}

		public void AlertState()
		{
			inAlertState = true;
			lastUpdate = DateTime.MinValue;
		}

		public static void RestoreAlertState()
		{
			foreach (var matrix in instances.Keys)
			{
				instances[matrix].Value.inAlertState = false;
				instances[matrix].Value.lastUpdate = DateTime.MinValue;
			}
		}

		/// <summary>
		/// Compares the first 14 bytes; a table with no failsafe data counts as a match.
		/// </summary>
		internal bool CheckSameFailsafe(byte[] failsafe)
		{
			var failsafeTable = pwmTable.GetFailsafeData();
			if (failsafeTable == null) return true;
			for (var i = 0; i < 14; ++i)
			{
				if (failsafe[i] != failsafeTable[i])
					return false;
			}
			return true;
		}

		internal byte[] GetFailsafeTable()
		{
			return pwmTable.GetFailsafeData();
		}

		#endregion Methods
	}
}
