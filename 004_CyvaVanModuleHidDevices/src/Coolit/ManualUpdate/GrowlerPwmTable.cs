/*
 * Builds, per Growler matrix type, a seven-row table that maps CPU and GPU temperature thresholds
 * to a fan PWM. GpuV2 and GpuTi also get a seven-row failsafe table of temperature and PWM.
 * CreateTable fills both tables. CalcFanPwm picks a PWM from two temperatures, and GetFailsafeData
 * packs the failsafe rows into 14 bytes.
 */
using CyvaVan.Module.HidDevices.Coolit.RegistryUtils;
using System;
using System.Linq;

namespace CyvaVan.Module.HidDevices.Coolit.ManualUpdate
{
	/// <summary>
	/// One threshold row; the CPU and GPU columns are matched separately by CalcFanPwm.
	/// </summary>
	public class PwmRow
	{
		#region Constructors

		internal PwmRow(int cpu, int gpu, byte pwm)
		{
			Cpu = cpu;
			Gpu = gpu;
			Pwm = pwm;
		}

		#endregion Constructors

		#region Properties

		public int Cpu { get; private set; }

		public int Gpu { get; private set; }

		public byte Pwm { get; private set; }

		#endregion Properties
	}

	public class FailsafeRow
	{
		#region Constructors

		internal FailsafeRow(int temp, byte pwm)
		{
			Temp = temp;
			Pwm = pwm;
		}

		#endregion Constructors

		#region Properties

		public int Temp { get; private set; }

		public byte Pwm { get; private set; }

		#endregion Properties
	}

	public class GrowlerPwmTable
	{
		#region Fields

		/// <summary>
		/// Row 0 has int.MinValue thresholds, so any temperature that is not NaN matches at least
		/// that row (PWM 40).
		/// </summary>
		private PwmRow[] matrix = new PwmRow[7];

		/// <summary>
		/// Stays null for Cpu and Gpu, so GetFailsafeData returns null for them.
		/// </summary>
		private FailsafeRow[] failsafeMatrix;

		#endregion Fields

		#region Constructors

		private GrowlerPwmTable()
		{
		}

		#endregion Constructors

		#region Methods

		public static GrowlerPwmTable CreateTable(GrowlerMatrixType matrixType)
		{
			var table = new GrowlerPwmTable();
			table.failsafeMatrix = null;

			switch (matrixType)
			{
				case GrowlerMatrixType.Cpu:
					table.matrix[0] = new PwmRow(int.MinValue, int.MinValue, 40);
					table.matrix[1] = new PwmRow(55, 45, 50);
					table.matrix[2] = new PwmRow(65, 50, 60);
					table.matrix[3] = new PwmRow(75, 60, 70);
					table.matrix[4] = new PwmRow(80, 70, 80);
					table.matrix[5] = new PwmRow(85, 78, 90);
					table.matrix[6] = new PwmRow(90, 83, 100);
					break;

				case GrowlerMatrixType.Gpu:
					table.matrix[0] = new PwmRow(int.MinValue, int.MinValue, 40);
					table.matrix[1] = new PwmRow(55, 47, 50);
					table.matrix[2] = new PwmRow(65, 50, 60);
					table.matrix[3] = new PwmRow(75, 53, 70);
					table.matrix[4] = new PwmRow(80, 56, 80);
					table.matrix[5] = new PwmRow(85, 59, 90);
					table.matrix[6] = new PwmRow(90, 62, 100);
					break;
				case GrowlerMatrixType.GpuV2:
					table.matrix[0] = new PwmRow(int.MinValue, int.MinValue, 40);
					table.matrix[1] = new PwmRow(55, 47, 48);
					table.matrix[2] = new PwmRow(65, 50, 60);
					table.matrix[3] = new PwmRow(75, 53, 68);
					table.matrix[4] = new PwmRow(80, 56, 76);
					table.matrix[5] = new PwmRow(85, 59, 81);
					table.matrix[6] = new PwmRow(90, 62, 100);

					table.failsafeMatrix = new FailsafeRow[7];
					table.failsafeMatrix[0] = new FailsafeRow(30, 40);
					table.failsafeMatrix[1] = new FailsafeRow(33, 48);
					table.failsafeMatrix[2] = new FailsafeRow(36, 60);
					table.failsafeMatrix[3] = new FailsafeRow(39, 68);
					table.failsafeMatrix[4] = new FailsafeRow(41, 76);
					table.failsafeMatrix[5] = new FailsafeRow(43, 81);
					table.failsafeMatrix[6] = new FailsafeRow(45, 100);
					break;

				case GrowlerMatrixType.GpuTi:
					table.matrix[0] = new PwmRow(int.MinValue, int.MinValue, 40);
					table.matrix[1] = new PwmRow(55, 47, 48);
					table.matrix[2] = new PwmRow(65, 50, 60);
					table.matrix[3] = new PwmRow(75, 53, 69);
					table.matrix[4] = new PwmRow(80, 56, 79);
					table.matrix[5] = new PwmRow(85, 59, 90);
					table.matrix[6] = new PwmRow(90, 62, 100);

					table.failsafeMatrix = new FailsafeRow[7];
					table.failsafeMatrix[0] = new FailsafeRow(30, 40);
					table.failsafeMatrix[1] = new FailsafeRow(33, 48);
					table.failsafeMatrix[2] = new FailsafeRow(36, 60);
					table.failsafeMatrix[3] = new FailsafeRow(39, 69);
					table.failsafeMatrix[4] = new FailsafeRow(41, 79);
					table.failsafeMatrix[5] = new FailsafeRow(43, 90);
					table.failsafeMatrix[6] = new FailsafeRow(45, 100);
					break;

				default:
					// A matrix type not listed here throws.
					throw new NotImplementedException("CreateTable");
			}
			return table;
		}

		public byte[] GetFailsafeData()
		{
			if (failsafeMatrix == null) return null;
			// Bytes 0–6 hold the row temperatures and bytes 7–13 the matching PWMs; e.g. GpuV2
			// gives 30,33,36,39,41,43,45,40,48,60,68,76,81,100.
			var failsafe = new byte[14];
			for (var i = 0; i < 7; i++)
			{
				failsafe[i] = (byte)failsafeMatrix[i].Temp;
				failsafe[i + 7] = failsafeMatrix[i].Pwm;
			}
			return failsafe;
		}

		public byte CalcFanPwm(double cpuTemp, double gpuTemp)
		{
			// For each temperature, takes the highest-PWM row whose threshold it reaches, then
			// returns the larger of the two. For example, with the Cpu table, cpu 70 reaches 65
			// (PWM 60) and gpu 72 reaches 70 (PWM 80), giving 80.
			var cpu = matrix.Where(m => cpuTemp >= m.Cpu).OrderBy(m => m.Pwm).LastOrDefault();
			var gpu = matrix.Where(m => gpuTemp >= m.Gpu).OrderBy(m => m.Pwm).LastOrDefault();
			if (cpu != null && gpu != null)
				return Math.Max(cpu.Pwm, gpu.Pwm);
			// 0 means a temperature matched no row, as with NaN; the controller then sends
			// nothing.
			return 0;
		}

		#endregion Methods
	}
}
