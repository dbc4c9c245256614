/*
 * Builds AMD device components, real or mock, depending on a flag fixed when the factory is
 * constructed.
 */
using CyvaVan.Module.Gpu.Amd;
using CyvaVan.Module.Gpu.Amd.Mock;

namespace CyvaVan.Core.Services.Devices
{
	public class AmdComponentFactory
	{
		public AmdComponentFactory(bool isTestMode)
		{
			this.isCreateMockDevices = isTestMode;
		}
		internal IAmdDeviceComponent CreateAmdDevice()
		{
			if (!this.isCreateMockDevices)
			{
				IAmdDeviceComponent amdDeviceComponent = new AmdGpuComponent();
				return amdDeviceComponent;
			}
			// In test mode each call returns a new mock with Enabled already set to true.
			return new AmdComponentMock
			{
				Enabled = true
			};
		}
		private readonly bool isCreateMockDevices;
	}
}
