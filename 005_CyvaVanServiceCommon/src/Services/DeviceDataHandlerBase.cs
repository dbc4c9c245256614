/*
 * Sends one device's communication data to a per-family handler chosen from the device type.
 * DoHandleDeviceData asks DeviceTypeDetector for the type of the data's DeviceInfo and calls one
 * of the protected virtual Handle methods. Several device types can share one handler. Every
 * handler here is empty, so a subclass overrides only the families it needs, and the rest of the
 * data is dropped.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.DevicesData;

namespace CyvaVan.Service.Common.Services
{
    public abstract class DeviceDataHandlerBase
    {
        /// <summary>
        /// Any DeviceType value without a case here falls out of the switch without calling a
        /// handler, so adding a device type needs a new case as well as an override.
        /// </summary>
        protected void DoHandleDeviceData(DeviceCommunicationData communicationData)
        {
            DeviceType deviceType = DeviceTypeDetector.GetDeviceType(communicationData.DeviceInfo);
            switch (deviceType)
            {
                case DeviceType.ZalvivoDevice:
                    HandleZalvivoData(communicationData);
                    break;
                // Both types go to HandleAsetekData. HandleCoolitData serves the legacy liquid
                // cooler type instead.
                case DeviceType.CoolitDevice:
                case DeviceType.GalaxyCoolerDevice:
                    HandleAsetekData(communicationData);
                    break;
                case DeviceType.AsetekProDevice:
                    HandleAsetekProData(communicationData);
                    break;
                case DeviceType.HXPsuDevice:
                    HandleHXPsuData(communicationData);
                    break;
                case DeviceType.CPUIDHardwareMonitor:
                    HandleCpuIdData(communicationData);
                    break;
                case DeviceType.LegacyLiquidCoolerDevice:
                    HandleCoolitData(communicationData);
                    break;
                case DeviceType.LegacyPsuDevice:
                    HandleRobbinsPSUData(communicationData);
                    break;
                // All four variants share one handler, so an override must tell them apart from
                // the data itself if they need different treatment.
                case DeviceType.BarbudaDevice:
                case DeviceType.BarbudaDeviceJabra:
                case DeviceType.BarbudaDeviceMonsoon:
                case DeviceType.BarbudaDeviceSlipstreamBT:
                    HandleBarbudaData(communicationData);
                    break;
                case DeviceType.JotunDevice:
                case DeviceType.JotunDevicePro:
                    HandleJotunData(communicationData);
                    break;
                case DeviceType.CrystalDevice:
                case DeviceType.CrystalXTDDevice:
                    HandleCrystalData(communicationData);
                    break;
                case DeviceType.RevenantDevice:
                case DeviceType.RevenantDevicePro:
                    HandleRevenantData(communicationData);
                    break;
                case DeviceType.AntiguaDevice:
                    HandleAntiguaData(communicationData);
                    break;
                case DeviceType.SpecOmegaDevice:
                    HandleSpecOmegaData(communicationData);
                    break;
                case DeviceType.SnarkDevice:
                    HandleSnarkData(communicationData);
                    break;
                case DeviceType.DramLedDevice:
                    HandleDramLedData(communicationData);
                    break;
                case DeviceType.DramDevice:
                    HandleDramData(communicationData);
                    break;
                case DeviceType.DisplayAdapter:
                    HandleDisplayAdapterData(communicationData);
                    break;
            }
        }

        /// <summary>
        /// The empty defaults make every override optional, and an unhandled family costs no more
        /// than a virtual call.
        /// </summary>
        protected virtual void HandleHXPsuData(DeviceCommunicationData data) { }
        protected virtual void HandleCpuIdData(DeviceCommunicationData data) { }
        protected virtual void HandleZalvivoData(DeviceCommunicationData data) { }
        protected virtual void HandleAsetekData(DeviceCommunicationData data) { }
        protected virtual void HandleAsetekProData(DeviceCommunicationData data) { }
        protected virtual void HandleCoolitData(DeviceCommunicationData data) { }
        protected virtual void HandleRobbinsPSUData(DeviceCommunicationData data) { }
        protected virtual void HandleBarbudaData(DeviceCommunicationData data) { }
        protected virtual void HandleJotunData(DeviceCommunicationData data) { }
        protected virtual void HandleCrystalData(DeviceCommunicationData data) { }
        protected virtual void HandleRevenantData(DeviceCommunicationData data) { }
        protected virtual void HandleDramLedData(DeviceCommunicationData data) { }
        protected virtual void HandleDramData(DeviceCommunicationData data) { }
        protected virtual void HandleDisplayAdapterData(DeviceCommunicationData data) { }
        protected virtual void HandleAntiguaData(DeviceCommunicationData data) { }
        protected virtual void HandleSpecOmegaData(DeviceCommunicationData data) { }
        protected virtual void HandleSnarkData(DeviceCommunicationData data) { }
    }
}
