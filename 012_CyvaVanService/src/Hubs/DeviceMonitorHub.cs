/*
 * Empty hub whose client context the provider uses to broadcast device configuration changes.
 */
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;

namespace CyvaVan.Service.Hubs
{
    [HubName("DeviceMonitorHub")]
    public class DeviceMonitorHub : Hub
    {
    }
}
