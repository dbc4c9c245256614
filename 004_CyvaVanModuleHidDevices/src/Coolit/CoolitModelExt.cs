/*
 * Tells whether a model is one of the two Growler models, CPU or GPU.
 */
using System.Linq;

namespace CyvaVan.Module.HidDevices.Coolit
{
	public static class CoolitModelExt
	{
		#region Methods

		public static bool IsGrowler(this CoolitModel model)
		{
			return new[] {	CoolitModel.GrowlerCPU, CoolitModel.GrowlerGPU }.Contains(model);
		}

		#endregion
	}
}
