/*
 * View model of a Growler cooler that adds firmware updating to the Coolit cooler view model. It
 * listens to the data stream filtered to this device and turns boot-progress messages into events.
 * Each progress value raises FirmwareProcess, a value of exactly 100 also raises FirmwareLoaded,
 * and an error message raises FirmwareUpdateError; GrowlerUpdateStrategy consumes these events.
 * StartFirmwareUpdate sends the firmware file path to the bootloader controller and unregisters
 * this device's sensors. The FirmwareUpdate command opens the update dialog for this device alone.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Coolit;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Coolit;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.ModalDialog;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using CyvaVan.Core.ViewModels.Sensors.Fans;
using GalaSoft.MvvmLight.Command;
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Input;

namespace CyvaVan.Core.ViewModels.Coolit
{
  public class GrowlerViewModel : CoolitCoolerViewModel, IFirmwareUpdateable
  {
    /// <summary>
    /// An empty or whitespace value means no update is offered, which makes HasFirmwareUpdate
    /// false.
    /// </summary>
    private string firmwareVersionAvailable = string.Empty;
    public event EventHandler FirmwareLoaded;
    public event EventHandler FirmwareUpdateError;
    public event EventHandler<int> FirmwareProcess;

    public GrowlerViewModel(DeviceInstance instance, IAppCommonServices appCommonServices, SensorViewModelFactory factory) : base(instance, appCommonServices, factory)
    {
      this.Title = "LiquidCoolerView.Title";
      this.FirmwareUpdate = new RelayCommand(DoFirmwareUpdate);    
      this.DeviceNameForSensorPrefix = "Case and cooling";


      appCommonServices.DataService.Data.Where(IsThisDeviceData).Subscribe(ProcessDeviceData);
    }    

    #region Properties
    public ICommand FirmwareUpdate { get; private set; }

    public string FirmwareVersionAvailable
    {
      get => firmwareVersionAvailable;
      set
      {
        Set(ref firmwareVersionAvailable, value);
        // HasFirmwareUpdate has no notification of its own and is derived from this value. Raising
        // "Self" lets bindings on the whole view model re-read it.
        this.RaisePropertyChanged("Self");
      }
    }

    public bool CanUpgradeFirmwareWithUsb => true;

    public bool HasFirmwareUpdate
    {
      get => !string.IsNullOrWhiteSpace(FirmwareVersionAvailable);
    }
    #endregion

    #region Public methods
    public void StartFirmwareUpdate(string fileLocation)
    {      
      // Only the file location string is serialized and sent, not the file contents. It is
      // addressed to the BootLoader controller token of this instance.
      DeviceCommunicationData communicationData = new DeviceCommunicationData(InstanceKey, CoolitPathTokenParser.Instance.CreateToken(CoolitControllerType.BootLoader), ByteDataSerializer.ConvertToBytes(fileLocation));
      commonServices.DataService.SendControlData(communicationData);
      //stop sensors data processing
      foreach(var sensorVm in SensorsCollection.GetView(MainKey).OfType<ISensorViewModel>())
      {
        SensorViewModelPool.Instance.UnregisterSensor(sensorVm);
      }      
    }

    internal void UpdateFanState(GrowlerFanSensorViewModel fan)
    {
      // The port index and current settings of the given fan are packed into one control message.
      DeviceCommunicationData communicationData = CoolitCommunicationDataHelper.CreateFanCommunicationDataFromSettings(fan.SensorId.PortIndex, fan.CurrentFanSettings);
      this.commonServices.DataService.SendControlData(communicationData);
    }
    #endregion

    #region Private methods    
    private void ProcessDeviceData(DeviceCommunicationData data)
    {
      // Only BootProgress messages are handled here; any other sensor type falls through with no
      // effect.
      CoolitSensorType sensorType = CoolitPathTokenParser.Instance.GetEnumValue<CoolitSensorType>(data.DevicePathToken);

      if (sensorType == CoolitSensorType.BootProgress)
      {        
        var firmwareSensorType = CoolitPathTokenParser.Instance.GetEnumValue<CoolitFirmwareUpdateProgressType>(data.DevicePathToken);
        switch (firmwareSensorType)
        {
          case CoolitFirmwareUpdateProgressType.Process:
            // For example, 42 raises only a progress event, while 100 raises the progress event
            // first and then FirmwareLoaded. No other value triggers loading completion.
            int process = ByteDataDeserializer.ConvertIntFromBytes(data.Data);            
            this.OnFirmwareProcess(process);
            if (process == 100)
            {
              this.OnFirmwareLoaded();
            }
            break;
          case CoolitFirmwareUpdateProgressType.Error:
            this.OnFirmwareUpdateError();
            break;
        }                                
      }
    }    

    private void OnFirmwareUpdateError()
    {
      this.FirmwareUpdateError?.Invoke(this, new EventArgs());
    }

    private void OnFirmwareLoaded()
    {
      this.FirmwareLoaded?.Invoke(this, new EventArgs());
    }

    private void OnFirmwareProcess(int process)
    {
      this.FirmwareProcess?.Invoke(this, process);
    }

    private void DoFirmwareUpdate()
    {
      // The update process dialog receives a list holding only this device, so the update applies
      // to this device only.
      DevicesUpdateProcessViewModel window = new DevicesUpdateProcessViewModel(commonServices, ViewModelLocator.Container.Get<DeviceViewModelsPool>(), new List<IFirmwareUpdateable> {this});
      commonServices.DialogService.ShowDialog("DevicesUpdateProcess", window);
    }
    #endregion
  }
}
