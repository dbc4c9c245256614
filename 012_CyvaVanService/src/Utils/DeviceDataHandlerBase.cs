/*
 * Routes device communication data to a handler hook for each device family, chosen from the
 * device type that DeviceTypeDetector derives from the data's device info. The hooks are empty
 * virtual methods, so a derived class overrides only the families it handles and the rest do
 * nothing.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.DevicesData;


namespace CyvaVan.Service.Utils
{
  public abstract class DeviceDataHandlerBase 
  {
    #region Methods  

    protected void DoHandleDeviceData(DeviceCommunicationData communicationData)
    {
      var deviceType = DeviceTypeDetector.GetDeviceType(communicationData.DeviceInfo);

      // There is no default branch, so a detected type outside these cases is dropped; Asetek and
      // Asetek520 share one hook, as do Barbuda and MasterKeyboard.
      switch (deviceType)
      {
        case DeviceType.Zalvivo:
          HandleZalvivoData(communicationData);
          break;

        case DeviceType.Asetek:
        case DeviceType.Asetek520:
          HandleAsetekData(communicationData);
          break;

        case DeviceType.HXPSUs:
          HandleHXPsuData(communicationData);
          break;

        case DeviceType.CpuId:
          HandleCpuIdData(communicationData);
          break;

        case DeviceType.Coolit:
          HandleCoolitData(communicationData);
          break;

        case DeviceType.Robbins:
          HandleRobbinsPSUData(communicationData);
          break;

        case DeviceType.Barbuda:
        case DeviceType.MasterKeyboard:
          HandleBarbudaData(communicationData);
          break;  

        case DeviceType.VengeanceRgb:
          HandleDramLedData(communicationData);
          break;

        case DeviceType.Vengeance:
          HandleDramData(communicationData);
          break; 
      }
    }
    
    /// <summary>
    /// Each hook does nothing by default and receives the communication data as it was passed to
    /// DoHandleDeviceData.
    /// </summary>
    protected virtual void HandleHXPsuData(DeviceCommunicationData data)
    {}

     protected virtual void HandleCpuIdData(DeviceCommunicationData data)
     {}

     protected virtual void HandleZalvivoData(DeviceCommunicationData data)
     {}

     protected virtual void HandleAsetekData(DeviceCommunicationData data)
     {}

     protected virtual void HandleCoolitData(DeviceCommunicationData data)
     {}

     protected virtual void HandleRobbinsPSUData(DeviceCommunicationData data)
     {}

     protected virtual void HandleBarbudaData(DeviceCommunicationData data)
     {}

    protected virtual void HandleDramLedData(DeviceCommunicationData data)
    {
    }

    protected virtual void HandleDramData(DeviceCommunicationData data)
    {
    }
    

    #endregion Methods
  }
}
