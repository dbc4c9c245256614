using System;
using System.Diagnostics;
using System.Linq;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Extensions;
using CyvaVan.Common.Shared.Logger;
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.ModalDialog;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Module.Gpu.Amd;

namespace CyvaVan.Core.Services.Devices
{
    /// <summary>
    /// Keeps the pool in step with what the service reports: a view model for each device on its
    /// first reading, taken out when the service reports the device gone. Banned devices (being
    /// updated) get none. It also carries out what the service asks of the client.
    /// </summary>
    public class DeviceMonitoringService
    {
        private readonly ILog logger;
        private readonly IDataService dataService;
        private readonly DeviceViewModelsPool pool;
        private readonly ViewModelFactory factory;
        private readonly IAppCommonServices services;
        private readonly IAmdDeviceComponent displayAdapters;

        public DeviceMonitoringService(IDataService dataService, DeviceViewModelsPool pool, ViewModelFactory factory, DisplayAdapterComponentFactory displayAdapterFactory, IAppCommonServices services)
        {
            this.logger = this.CreateLogger();
            this.dataService = dataService;
            this.pool = pool;
            this.factory = factory;
            this.services = services;
            this.displayAdapters = displayAdapterFactory.CreateAmdDevice();
            dataService.Data.Subscribe(this.OnData);
            dataService.DeviceConfigurationChanged.Subscribe(this.OnDeviceChanged);
            dataService.AlertSensor.Subscribe(this.OnAlertSensor);
            dataService.ShowMessageRequest.Subscribe(this.ShowMessage);
            dataService.RunFileRequest.Subscribe(this.RunFile);
            dataService.DeviceDataQueryRequest.Subscribe(query => dataService.SendClientDevicesData(this.displayAdapters.ReadData()));
            dataService.Start();
        }

        private void OnData(DeviceCommunicationData data)
        {
            if (this.pool.IsBanned(data.DeviceInfo) || this.pool.Devices.Any(d => d.IsThisDeviceData(data)))
            {
                return;
            }

            DeviceViewModelBase device = this.factory.Create(data);
            if (device != null)
            {
                this.pool.Devices.Add(device);
                // The new view model listens from now on; this reading came before.
                device.ProcessData(data);
            }
        }

        private void OnDeviceChanged(DeviceChangedEventArgs args)
        {
            if (args.ChangeType == DeviceChangeType.Removed)
            {
                foreach (DeviceViewModelBase device in this.pool.Devices.Where(d => d.InstanceKey == args.Device).ToList())
                {
                    this.pool.Devices.Remove(device);
                }
            }
        }

        private void OnAlertSensor(SensorInstance sensor)
        {
            foreach (IAlertStateTile tile in SensorViewModelPool.Instance.Sensors.Data.Where(s => s.InstanceKey == sensor).OfType<IAlertStateTile>())
            {
                tile.IsInAlertState = true;
            }
        }

        private void ShowMessage(string message)
        {
            this.services.DialogService?.ShowDialog(InfoMessageBoxViewModel.DialogKey, new InfoMessageBoxViewModel(message, this.services.StringProvider?.GetString("ServiceMessage.Title")));
        }

        private void RunFile(string path)
        {
            try
            {
                Process.Start(path);
            }
            catch (Exception exception)
            {
                this.logger.Error(exception, "The service asked to run " + path);
            }
        }
    }
}
