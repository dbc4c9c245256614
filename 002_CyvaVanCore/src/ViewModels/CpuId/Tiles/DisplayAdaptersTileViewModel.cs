/*
 * Tile view model for display adapters that sets its title key and accepts incoming device
 * communication data only when the base check matches the GPU display-adapter device type, the
 * single type listed.
 */
using CyvaVan.Common.DevicesDefinitions.CpuId;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.CpuId.Tiles
{
	public class DisplayAdaptersTileViewModel : CpuIdComplexTileViewModel
	{
		public DisplayAdaptersTileViewModel(IAppCommonServices appCommonServices, SensorViewModelFactory factory) : base(appCommonServices, factory)
		{
			base.Title = "DisplayAdapterView.Title";
		}
		public override bool IsThisDeviceData(DeviceCommunicationData data)
		{
			return base.CheckThisDeviceinfo(data, new CpuIdDeviceType[]
			{
				CpuIdDeviceType.GpuDisplayAdapter
			});
		}
	}
}
