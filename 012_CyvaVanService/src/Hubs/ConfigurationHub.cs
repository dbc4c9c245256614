/*
 * Hub whose only method returns the constant version string "1.0" to the calling client.
 */
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using System;

namespace CyvaVan.Service.Hubs
{
    [HubName("ConfigurationHub")]
    public class ConfigurationHub : Hub
    {
        const string Version = "1.0";

        public string GetVersion()
        {
            return Version;
        }
    }
}
