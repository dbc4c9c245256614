/*
 * Groups the memory lighting readings by module. The tile accepts every reading of the LED kind.
 * The first reading from a serial that no module matches creates a DramLedViewModel, or the RgbPro
 * subclass, and passes that reading on. Readings for modules that already exist are ignored here,
 * because each module subscribes to the data itself.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Dram;
using CyvaVan.Common.Shared.DataSerialization.Dram;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.Dram
{
    /// <summary>
    /// One tile for the memory's lighting: a view model for each kind of module, made on its first
    /// reading.
    /// </summary>
    public class DramLedsViewModel : DeviceViewModelBase
    {
        private readonly SensorViewModelFactory sensorFactory;

        /// <summary>
        /// The key's serial is empty, but the overridden IsThisDeviceData never compares it.
        /// </summary>
        public DramLedsViewModel(IAppCommonServices appCommonServices, SensorViewModelFactory sensorFactory)
            : base(new DeviceInstance(DramLedViewModel.Pid, "1b1c", string.Empty), appCommonServices)
        {
            this.sensorFactory = sensorFactory;
            this.Title = "DramLeds.Title";
            appCommonServices.DataService.Data.Where(this.IsThisDeviceData).Subscribe(this.ProcessData);
        }

        public ObservableCollection<DramLedViewModel> Modules { get; } = new ObservableCollection<DramLedViewModel>();

        public override bool IsThisDeviceData(DeviceCommunicationData data)
        {
            return data.DeviceInfo.DeviceTypeInfo?.Pid == DramLedViewModel.Pid;
        }

        /// <summary>
        /// A new module's view model takes this first reading; it listens for the later ones itself.
        /// </summary>
        public override void ProcessData(DeviceCommunicationData data)
        {
            // Each module's own filter decides whether it is known. That filter matches on serial,
            // so a second slot of the same serial makes no new module.
            if (!this.Modules.Any(m => m.IsThisDeviceData(data)))
            {
                // The LED type of the first reading fixes the module's class for all its later
                // readings.
                DramLedViewModel module = DramPathTokenParser.Instance.GetEnumValue<DramLedType>(data.DevicePathToken) == DramLedType.RgbPro
                    ? new DramRgbProLedViewModel(data.DeviceInfo.SerialNumber, this.CommonServices, this.sensorFactory)
                    : new DramLedViewModel(data.DeviceInfo.SerialNumber, this.CommonServices, this.sensorFactory);
                this.Modules.Add(module);
                // Passing the reading on lets the module make its first LED sensor, or set its
                // name, without waiting for another reading.
                module.ProcessData(data);
            }
        }
    }
}
