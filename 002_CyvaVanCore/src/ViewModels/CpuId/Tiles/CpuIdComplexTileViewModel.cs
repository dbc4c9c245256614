using System.Collections.ObjectModel;
using System.Linq;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.CpuId;
using CyvaVan.Common.Shared.DataSerialization.CpuId;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.CpuId.Tiles
{
    /// <summary>
    /// One tile for all pieces of some kinds, such as every display adapter; each piece keeps its
    /// own view model.
    /// </summary>
    public abstract class CpuIdComplexTileViewModel : DeviceViewModelBase
    {
        private readonly SensorViewModelFactory factory;

        protected CpuIdComplexTileViewModel(IAppCommonServices appCommonServices, SensorViewModelFactory sensorFactory)
            : base(new DeviceInstance(new DeviceDistinguishInfo(CpuIdUnitViewModel.Pid, "1b1c"), string.Empty), appCommonServices)
        {
            this.factory = sensorFactory;
        }

        public ObservableCollection<CpuIdUnitViewModel> Units { get; } = new ObservableCollection<CpuIdUnitViewModel>();

        /// <summary>
        /// A piece's readings, making its view model on its first one.
        /// </summary>
        public override void ProcessData(DeviceCommunicationData data)
        {
            CpuIdUnitViewModel unit = this.Units.FirstOrDefault(u => u.InstanceKey == data.DeviceInfo);
            if (unit == null)
            {
                unit = new DisplayAdapterViewModel(data.DeviceInfo.SerialNumber, this.CommonServices, this.factory);
                this.Units.Add(unit);
                unit.ProcessData(data);
            }
        }

        /// <summary>
        /// Whether the reading comes from a piece of one of the kinds.
        /// </summary>
        protected bool CheckThisDeviceinfo(DeviceCommunicationData data, CpuIdDeviceType[] types)
        {
            return data.DeviceInfo.DeviceTypeInfo?.Pid == CpuIdUnitViewModel.Pid && types.Contains(CpuIdDevicePathTokenParser.Instance.GetEnumValue<CpuIdDeviceType>(data.DevicePathToken));
        }
    }
}
