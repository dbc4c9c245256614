using System;
using System.Collections;
using System.Reactive.Linq;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Core.ViewModels
{
    /// <summary>
    /// A device whose sensors come and go with its readings: each reading goes to the sensor
    /// collection, which makes the sensor on its first reading.
    /// </summary>
    public abstract class DeviceWithCollectionViewModelBase : ExpandableDeviceViewModelBase
    {
        public const string MainKey = DeviceSensorCollection.MainKey;

        protected DeviceWithCollectionViewModelBase(DeviceInstance instance, IAppCommonServices appCommonServices)
            : base(instance, appCommonServices)
        {
            appCommonServices.DataService.Data.Where(this.IsThisDeviceData).Subscribe(this.ProcessData);
        }

        public DeviceSensorCollection SensorsCollection { get; protected set; }

        public IEnumerable Sensors => this.SensorsCollection.GetView(MainKey);

        public override void ProcessData(DeviceCommunicationData data)
        {
            this.SensorsCollection.ProcessData(data);
        }
    }
}
