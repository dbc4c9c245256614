/*
 * Chooses which PWM table, and which failsafe table, a Growler controller uses.
 */
namespace CyvaVan.Module.HidDevices.Coolit.RegistryUtils
{
	public enum GrowlerMatrixType
	{
		Cpu = 0,
		Gpu = 1,
		GpuV2 = 2,
		GpuTi = 3,
	}
}
