/*
 * Combines a case LED view model with a Growler cooler found in the data stream into one Sensors
 * list. It receives messages from Growler devices, matched by Vid/Pid, and from the main-board
 * "cpuid" device. The first Growler message creates the GrowlerViewModel. Main-board temperature
 * readings whose name ends in " #1" are then fed into that Growler as its external "CPU"
 * temperature. After each such message, Sensors is rebuilt when its size no longer matches the
 * Growler's sensors plus the LED.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Coolit;
using CyvaVan.Common.DevicesDefinitions.QuareViaCase;
using CyvaVan.Common.DevicesDefinitions.CpuId;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Coolit;
using CyvaVan.Common.Shared.DataSerialization.CpuId;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Coolit;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using CyvaVan.Core.ViewModels.Sensors.Fans;
using CyvaVan.Module.HidDevices.Coolit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;

namespace CyvaVan.Core.ViewModels.QuareViaCase
{
  public class QuareViaViewModel : DeviceViewModelBase, IReactProfileChanging
  {
    private IAppCommonServices services;
    private ViewModelFactory viewModelFactory;
    private SensorViewModelFactory sensorViewModelFactory;
    private QuareViaCaseViewModel quareViaCase;
    /// <summary>
    /// The case LED is kept as the last entry; UpdateSensorCollection counts on it being the single
    /// extra item.
    /// </summary>
    private ObservableCollection<ISensorViewModel> sensors = new ObservableCollection<ISensorViewModel>();
    private GrowlerViewModel growler;
    public QuareViaCaseViewModel QuareViaCase
    {
      get
      {
        return quareViaCase;
      }
      set
      {
        Set(ref quareViaCase, value);
      }
    }

    public GrowlerViewModel Growler
    {
      get
      {
        return growler;
      }
      set
      {
        Set(ref growler, value);
      }
    }
    
    public ObservableCollection<ISensorViewModel> Sensors
    {
      get
      {
        return sensors;
      }
      set
      {
        Set(ref sensors, value);
      }
    }
    public QuareViaViewModel(DeviceInstance instance, IAppCommonServices appCommonServices, ViewModelFactory factory, SensorViewModelFactory sensorFactory, QuareViaCaseSensorType sensorType) : base(instance, appCommonServices)
    {
      this.services = appCommonServices;
      this.viewModelFactory = factory;
      this.sensorViewModelFactory = sensorFactory;
      this.QuareViaCase = new QuareViaCaseViewModel(instance, appCommonServices, sensorType);
      this.sensors.Add(this.QuareViaCase.Led);
      appCommonServices.DataService.Data.Where(IsAffiliatedDevicesData).Subscribe(ProcessAffiliatedDevicesData);
    }

    public void OnProfileChange(string s)
    {
      this.QuareViaCase.OnProfileChange(s);
    }

    private bool IsAffiliatedDevicesData(DeviceCommunicationData data)
    {
      return this.IsGrowlerDevice(data.DeviceInfo) || IsMainBoardDevice(data.DeviceInfo);
    }

    private bool IsGrowlerDevice(DeviceInstance instance)
    {
      // Two Pid values with the same Vid are accepted as a Growler.
      return instance.DeviceTypeInfo.Vid == "1b1c" && instance.DeviceTypeInfo.Pid == "0c0451" || instance.DeviceTypeInfo.Vid == "1b1c" && instance.DeviceTypeInfo.Pid == "0c0450";
    }

    private bool IsMainBoardDevice(DeviceInstance instance)
    {
      // Only the "cpuid" device with serial number "0" counts as the main board.
      return instance.DeviceTypeInfo.Pid == "cpuid" && instance.DeviceTypeInfo.Vid == "1b1c" && instance.SerialNumber == "0";
    }

    private void ProcessAffiliatedDevicesData(DeviceCommunicationData data)
    {
      if (IsGrowlerDevice(data.DeviceInfo))
      {
        // A view model is created only for the first Growler message. Later Growler messages are
        // not forwarded from here. The message that caused creation is handed to the new view
        // model directly.
        if (Growler == null)
        {
          Growler = viewModelFactory.Create(data) as GrowlerViewModel;
          if (Growler != null)
          {
            Growler.ProcessData(data);
          }
        }
      }
      else if(IsMainBoardDevice(data.DeviceInfo) && Growler != null && Growler.Model == CoolitModel.Growler)
      {
        CpuIdDeviceSensorType type = CpuIdDevicePathTokenParser.Instance.GetEnumValue<CpuIdDeviceSensorType>(data.DevicePathToken);
        if (type == CpuIdDeviceSensorType.TemperatureC)
        {
          // The sensor name is read from the payload, and only the entry ending in " #1" is
          // forwarded.
          string name = ByteDataDeserializer.ConvertNameFromBytes<float>(data.Data);
          if (name.EndsWith(" #1"))
          {
            // The reading is truncated to an int; for example, 67.5 becomes 67.
            // It is sent as the cooler's external temperature, under the "CPU" name.
            double value = ByteDataDeserializer.ConvertFloatFromBytes(data.Data);
            DeviceCommunicationData tempData = new DeviceCommunicationData(Growler.InstanceKey, CoolitPathTokenParser.Instance.CreateToken(CoolitSensorType.Temperature, CoolitSensorAddress.External), ByteDataSerializer.ConvertToBytes((int)value));
            Growler.SensorsCollection.ProcessData(tempData, "CPU");
          }
        }
      }
      // Runs after every affiliated message, including ones that changed nothing.
      UpdateSensorCollection();
    }

    private void UpdateSensorCollection()
    {
      if (Growler != null)
      {
        var controllerSensors = Growler.Sensors.OfType<ISensorViewModel>().ToList();

        // Minus one leaves out the LED. For example, with only the LED present (1) and 5 Growler
        // sensors, 0 ≠ 5, so the list is rebuilt to 6 entries. Once the counts match, no rebuild
        // happens.
        if (this.Sensors.Count - 1 != controllerSensors.Count)
        {
          this.Sensors.Clear();
          // The order is temperatures, pumps sorted by name, fans, and then the LED last.
          AddSensors(controllerSensors.OfType<TemperatureSensorViewModel>());
          AddSensors(controllerSensors.OfType<CoolitPumpSensorViewModel>().OrderBy(c => c.Name));
          AddSensors(controllerSensors.OfType<GrowlerFanSensorViewModel>());
          this.Sensors.Add(this.QuareViaCase.Led);          
        }
      }
      // Raised on every call, whether or not the list was rebuilt.
      RaisePropertyChanged(() => this.Sensors);
    }

    private void AddSensors(IEnumerable<ISensorViewModel> source)
    {
      foreach (var sensor in source)
      {
        this.Sensors.Add(sensor);
      }
    }    
  }
}
