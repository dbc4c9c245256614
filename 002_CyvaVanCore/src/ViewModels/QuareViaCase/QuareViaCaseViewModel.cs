/*
 * View model of a case LED. It creates the LED sensor, registers it with the mediator, and pushes
 * the current LED settings to the device at construction and on every profile change.
 * UpdateLedState serializes the settings, sends them, and then refreshes the LED sensor's
 * displayed value.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.QuareViaCase;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.QuareViaCase;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using CyvaVan.Core.ViewModels.Sensors.Mediators;
using System.Reactive.Linq;

namespace CyvaVan.Core.ViewModels.QuareViaCase
{
  public class QuareViaCaseViewModel : DeviceViewModelBase, IReactProfileChanging
  {
    private readonly QuareViaCaseLedSensorViewModel led;
    private readonly IAppCommonServices appCommonServices;

    public QuareViaCaseViewModel(DeviceInstance instance, IAppCommonServices appCommonServices, QuareViaCaseSensorType sensorType) : base(instance, appCommonServices)
    {
      this.appCommonServices = appCommonServices;

      this.led = new QuareViaCaseLedSensorViewModel(this, "LED", appCommonServices, sensorType);      
      QuareViaCaseMediator.RegisterLed(this, this.led);
      // Sends the settings once at creation so the device matches them before any profile change.
      this.UpdateLedState();
    }

    public QuareViaCaseLedSensorViewModel Led
    {
      get
      {
        return led;
      }
    }

    internal void UpdateLedState(object arg = null)
    {
      byte[] ledData = this.Led.CurrentLedSettings.ToBytes();
      // The token is created without arguments, and the whole serialized LED settings form the
      // payload.
      DeviceCommunicationData communicationData = new DeviceCommunicationData(InstanceKey, QuareViaCasePathTokenParser.Instance.CreateToken(), ledData);
      this.appCommonServices.DataService.SendControlData(communicationData);
      Led.UpdateValue();
    }

    public void OnProfileChange(string s)
    {
      this.UpdateLedState();
    }
  }
}
