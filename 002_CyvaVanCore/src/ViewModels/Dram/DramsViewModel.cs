/*
 * Takes two kinds of memory readings. Timings readings become the tile's own sensors, one per
 * DramTimingsType. Module readings create one DramViewModel for each instance key not yet seen,
 * and that view model then follows its own readings. Modules are told apart by their full key, so
 * each slot becomes its own module, unlike the LED grouping.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Dram;
using CyvaVan.Common.Shared.DataSerialization.Dram;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.Dram
{
    /// <summary>
    /// One tile for the memory: a view model for each module, made on the module's first reading,
    /// and the memory's timings as the tile's own sensors.
    /// </summary>
    public class DramsViewModel : DeviceWithCollectionViewModelBase, ISensorCollectionComponent<DramTimingsType>
    {
        public const string Pid = "dram";
        public const string TimingsPid = "dramtimings";

        public DramsViewModel(IAppCommonServices appCommonServices)
            : base(new DeviceInstance(Pid, "1b1c", string.Empty), appCommonServices)
        {
            this.Title = "Drams.Title";
            this.SensorsCollection = new DeviceSensorCollection<DramTimingsType>(this, this);
        }

        public ObservableCollection<DramViewModel> Modules { get; } = new ObservableCollection<DramViewModel>();

        public override bool IsThisDeviceData(DeviceCommunicationData data)
        {
            string pid = data.DeviceInfo.DeviceTypeInfo?.Pid;
            // When a reading has no DeviceTypeInfo, pid is null and the reading is rejected.
            return pid == Pid || pid == TimingsPid;
        }

        /// <summary>
        /// A new module's view model takes this first reading; it listens for the later ones itself.
        /// </summary>
        public override void ProcessData(DeviceCommunicationData data)
        {
            // Readings that arrive through the subscription have already passed IsThisDeviceData,
            // so DeviceTypeInfo is not null here.
            if (data.DeviceInfo.DeviceTypeInfo.Pid == TimingsPid)
            {
                base.ProcessData(data);
            }
            else if (!this.Modules.Any(m => m.InstanceKey == data.DeviceInfo))
            {
                // A module is found by comparing the full instance key, serial and index together.
                var module = new DramViewModel(data.DeviceInfo, this.CommonServices);
                this.Modules.Add(module);
                // Handing over the first reading sets the name, or the first temperature, straight
                // away.
                module.ProcessData(data);
            }
        }

        public void CacheExistingSensors(Dictionary<DramTimingsType, ISensorViewModel> existingSensors)
        {
        }

        public DramTimingsType CommunicationGetId(DeviceCommunicationData data)
        {
            // The timing type parsed from the path token is the key, so each type gets one sensor.
            return DramTimingsPathTokenParser.Instance.GetEnumValue<DramTimingsType>(data.DevicePathToken);
        }

        public ISensorViewModel CreateSensor(DeviceCommunicationData data, DeviceWithCollectionViewModelBase device)
        {
            return new DramTimingsSensorViewModel(this, this.CommunicationGetId(data), this.CommonServices);
        }

        public DramTimingsType GetIdFunc(ISensorViewModel sensor)
        {
            // Reverses CommunicationGetId. The cast relies on CreateSensor making only
            // DramTimingsSensorViewModel instances.
            return ((DramTimingsSensorViewModel)sensor).TimingsType;
        }

        public double GetValue(DeviceCommunicationData data, ISensorViewModel sensor)
        {
            // Same float decoding as the module temperatures; Data must hold at least four bytes.
            return BitConverter.ToSingle(data.Data, 0);
        }
    }
}
