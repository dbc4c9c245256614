using System;
using System.Linq;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.Coolit
{
    /// <summary>
    /// The Coolit fan controller; its tile shows only once a fan or sensor reported.
    /// </summary>
    public class CoolingNodeViewModel : CoolitDeviceViewModelBase
    {
        public CoolingNodeViewModel(DeviceInstance instance, IAppCommonServices appCommonServices, SensorViewModelFactory factory)
            : base(instance, appCommonServices, factory)
        {
            this.Title = "CoolingNode.Title";
            this.SensorsCollection.OnData.Subscribe(sensor => this.RaisePropertyChanged(nameof(this.NotEmpty)));
        }

        public bool NotEmpty => this.Sensors.Cast<object>().Any();
    }
}
