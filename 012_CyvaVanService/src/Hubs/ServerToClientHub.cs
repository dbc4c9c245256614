/*
 * Provides static broadcast points that push server events to every client connected to this hub.
 * A static hub context, obtained once from GlobalHost, sends each message by name to all clients.
 * A static counter, maintained by the connection lifecycle overrides, lets each push be skipped
 * when no clients are counted. SignalRCommunicationProvider calls these methods directly instead
 * of holding a hub instance.
 */
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Service.Hubs
{
    [HubName("ServerToClientHub")]
    public class ServerToClientHub : Hub
    {
        /// <summary>
        /// Hub instances only exist during a client call, so this static context is what lets the
        /// server send at any other time.
        /// </summary>
        static IHubContext context = GlobalHost.ConnectionManager.GetHubContext<ServerToClientHub>();

        /// <summary>
        /// Incremented on connect and decremented on disconnect; every push below is sent only
        /// while this is above zero.
        /// </summary>
        static int connections;

        public static void OnData(DeviceCommunicationData[] data)
        {
            if (ServerToClientHub.connections > 0)
            {
                context.Clients.All.OnData(data);
            }
        }

        public static void OnLedColor(DeviceCommunicationData[] data)
        {
            if (ServerToClientHub.connections > 0)
            {
                context.Clients.All.OnLedColor(data);
            }
        }

        public static void PushAlertSensor(SensorInstance sensor)
        {
            if (ServerToClientHub.connections > 0)
            {
                context.Clients.All.OnAlertSensor(sensor);
            }
        }

        /// <summary>
        /// Returns true when at least one connection was counted and the message went to all
        /// clients. Returns false when none were counted, so callers can tell whether anyone was
        /// reached.
        /// </summary>
        public static bool PushShowClientMessageRequest(string message)
        {
            if (ServerToClientHub.connections > 0)
            {
                context.Clients.All.OnShowClientMessageRequest(message);
                return true;
            }
            return false;
        }

        public static void PushRunFileRequest(string filePath)
        {
            if (ServerToClientHub.connections > 0)
            {
                context.Clients.All.OnRunFileRequest(filePath);
            }
        }

        public static void PushDevicesDataRequest()
        {
            if (ServerToClientHub.connections > 0)
            {
                context.Clients.All.OnDeviceDataQueryRequest();
            }
        }

        public static void OnSendDeviceSharingSettingsChanged(string[] devices)
        {
            if (ServerToClientHub.connections > 0)
            {
                context.Clients.All.OnSendDeviceSharingSettingsChanged(devices);
            }
        }

        /// <summary>
        /// Counts the connection before the base handling runs.
        /// </summary>
        public override Task OnConnected()
        {
            connections++;
            return base.OnConnected();
        }

        /// <summary>
        /// Uncounts the connection whether or not the client called stop, so the counter follows
        /// every disconnect.
        /// </summary>
        public override Task OnDisconnected(bool stopCalled)
        {
            connections--;
            return base.OnDisconnected(stopCalled);
        }
    }
}
