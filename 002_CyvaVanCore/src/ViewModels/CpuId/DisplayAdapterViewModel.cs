/*
 * Display-adapter unit view model that passes its serial, services and sensor factory to the base
 * class and sets the sensor name prefix to GPU.
 */
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.CpuId
{
	public class DisplayAdapterViewModel : CpuIdUnitViewModel
	{
		public DisplayAdapterViewModel(string serial, IAppCommonServices appCommonServices, SensorViewModelFactory sensorFactory) : base(serial, appCommonServices, sensorFactory)
		{
			base.DeviceNameForSensorPrefix = "GPU";
		}
	}
}
