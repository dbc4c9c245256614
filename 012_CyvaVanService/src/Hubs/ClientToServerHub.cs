/*
 * Receives calls from connected SignalR clients and forwards each one unchanged to the
 * ICommunicationProvider given to the constructor. The hub keeps no other state, so the provider
 * decides what each call leads to.
 */
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Service.Utils;
using CyvaVan.Service.Service;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Service.Hubs
{
    [HubName("ClientToServerHub")]
    public class ClientToServerHub : Hub
    {
        ICommunicationProvider dataHandler;

        /// <summary>
        /// SignalR creates a hub instance for each invocation, so this constructor only runs if the
        /// provider can be resolved through SignalR's dependency resolver.
        /// </summary>
        public ClientToServerHub(ICommunicationProvider communicationProvider)
        {
            dataHandler = communicationProvider;
        }

        public void OnData(DeviceCommunicationData data)
        {
            dataHandler.OnControlDataArrived(data);
        }

        public void OnResetAlertState(string profileKey)
        {
            dataHandler.OnResetAlertState(profileKey);
        }

        public void OnShutDownService()
        {
            dataHandler.OnShutDownService();
        }

        public void OnDebugLoggingChanged()
        {
            dataHandler.OnDebugLoggingChanged();
        }

        public void OnSettingsChanged()
        {
            dataHandler.OnSettingsChanged();
        }

        /// <summary>
        /// Arrays sent by clients go to a separate provider method, not the one that handles the
        /// single items from OnData.
        /// </summary>
        public void OnClientDeviceQuery(DeviceCommunicationData[] data)
        {
            dataHandler.OnClientSpecificDevicesDataArrived(data);
        }
    }
}
