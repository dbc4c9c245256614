using System;
using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using CyvaVan.Core.ViewModels.Sensors.Fans;

namespace CyvaVan.Core.ViewModels.PSU
{
    /// <summary>
    /// A power supply: each reading (a double) belongs to the sensor of its path, one per kind
    /// and rail. The fan's saved mode goes to the supply at once.
    /// </summary>
    public abstract class PsuViewModelBase : DeviceWithCollectionViewModelBase, IPSUViewModel, ISensorCollectionComponent<long>
    {
        private readonly Dictionary<ISensorViewModel, long> paths = new Dictionary<ISensorViewModel, long>();

        protected PsuViewModelBase(DeviceInstance instance, IAppCommonServices appCommonServices)
            : base(instance, appCommonServices)
        {
            this.Title = "PowerSupplyUnit.Title";
            this.SensorsCollection = new DeviceSensorCollection<long>(this, this);
        }

        public void CacheExistingSensors(Dictionary<long, ISensorViewModel> existingSensors)
        {
        }

        public long CommunicationGetId(DeviceCommunicationData data)
        {
            return data.DevicePathToken.PathCode;
        }

        public ISensorViewModel CreateSensor(DeviceCommunicationData data, DeviceWithCollectionViewModelBase device)
        {
            ISensorViewModel sensor = this.CreatePsuSensor(data);
            if (sensor == null)
            {
                return null;
            }

            if (sensor is ConfigurableFanSensorViewModel fan)
            {
                fan.SensorChangedObservable.Subscribe(s =>
                {
                    foreach (DeviceCommunicationData request in this.CreateFanData(fan.CurrentFanSettings))
                    {
                        this.CommonServices.DataService.SendControlData(request);
                    }
                });
            }

            SensorViewModelPool.Instance.RegisterSensor(sensor);
            this.paths[sensor] = data.DevicePathToken.PathCode;
            return sensor;
        }

        public long GetIdFunc(ISensorViewModel sensor)
        {
            return this.paths[sensor];
        }

        public double GetValue(DeviceCommunicationData data, ISensorViewModel sensor)
        {
            return BitConverter.ToDouble(data.Data, 0);
        }

        /// <summary>
        /// The sensor a reading shows; null for readings that are no sensor.
        /// </summary>
        protected abstract ISensorViewModel CreatePsuSensor(DeviceCommunicationData data);

        protected abstract IEnumerable<DeviceCommunicationData> CreateFanData(ConfigurableFanSetting settings);

        /// <summary>
        /// The fan the user sets; it takes the name the service gives it.
        /// </summary>
        protected ISensorViewModel CreateFan()
        {
            return new ConfigurableFanSensorViewModel(this, "Fan", this.CommonServices);
        }
    }
}
